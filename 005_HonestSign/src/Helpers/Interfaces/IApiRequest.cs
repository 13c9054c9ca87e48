/*
 * Defines the request methods, the fluent request contract and a helper that adds condition-style
 * query parameters.
 */
using System.Collections.Generic;
namespace HonestSign.Helpers.Interfaces
{
    public enum ApiRequestMethod
    {
        /// <summary>
        /// GET is 0, so a request whose method was never set is sent as GET.
        /// </summary>
        GET = 0,
        POST,
        DELETE,
        PUT,
    }

    public interface IApiRequest
    {

        string Path { get; set; }

        ApiRequestMethod Method { get; set; }

        object Content { get; set; }

        IDictionary<string, string> Headers { get; }

        IDictionary<string, string> QueryParameters { get; }

        IApiRequest SetContent(object content);

        IApiRequest SetHeader(string key, string value);

        IApiRequest SetMethod(ApiRequestMethod method);// GET/POST/...

        IApiRequest SetParameter(string key, string value);

        IApiRequest SetPath(string path);
    }

    public static class IApiRequestExtensions
    {
        /// <summary>
        /// Puts the whole condition into the key with an empty value. SetCondition(r, "a", "&gt;",
        /// "5") stores the key "a&gt;5", which DoRequestRawAsync escapes and sends as "a%3E5=".
        /// </summary>
        public static IApiRequest SetCondition(this IApiRequest request, string var, string oprtr, string value)
        {
            return request.SetParameter(var + oprtr + value, string.Empty);
        }
    }
}
