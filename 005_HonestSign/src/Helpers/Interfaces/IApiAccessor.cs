using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HonestSign.Helpers.Interfaces
{
    public enum ApiRequestMethod
    {
        GET, POST, PUT, DELETE
    }
    public interface IApiRequest
    {
        IDictionary<string,string> Headers { get; }
        IDictionary<string, string> QueryParameters { get; }
        string Path { get; }
        ApiRequestMethod Method { get; }
        /// <summary>
        /// Content is typed as object, so any value can be set as the body.
        /// </summary>
        Object Content { get; }

        /// <summary>
        /// Each setter returns an IApiRequest, so calls can be chained after MakeRequest.
        /// </summary>
        IApiRequest SetMethod(ApiRequestMethod method);
        IApiRequest SetParameter(string key, string value);
        IApiRequest SetHeader(string key, string value);
        IApiRequest SetPath(string path);
        IApiRequest SetContent(Object content);
    }

    public interface IApiResponse
    {
        JToken ResponceObject { get; }
    }

    public interface IApiRawResponse
    {
        Byte[] RawData { get; }
    }

    public interface IApiAccessor
    {
        Uri BaseURI { get; }

        IApiRequest MakeRequest();

        /// <summary>
        /// DoRequestAsync yields the reply as a JSON token, while DoRequestRawAsync yields the
        /// unparsed reply bytes for replies that are not JSON.
        /// </summary>
        Task<IApiResponse> DoRequestAsync(IApiRequest request);

        Task<IApiRawResponse> DoRequestRawAsync(IApiRequest request);
    }
}
