/*
 * Describes one request through mutable properties and chained setters. Each setter stores its
 * argument and returns the same instance. Headers and query parameters are dictionaries, so
 * setting an existing key replaces its value instead of adding a second entry.
 */
using HonestSign.Helpers.Interfaces;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace HonestSign.Helpers
{
    public class ApiRequest : IApiRequest
    {
        public string Path { get; set; }

        public ApiRequestMethod Method { get; set; }

        /// <summary>
        /// ApiAccessor sends only a JObject or a string here and rejects any other non-null type.
        /// </summary>
        public object Content { get; set; }

        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public IDictionary<string, string> QueryParameters { get; } = new Dictionary<string, string>();

        public IApiRequest SetContent(object content)
        {
            Content = content;
            return this;
        }

        public IApiRequest SetHeader(string key, string value)
        {
            Headers[key] = value;
            return this;
        }

        public IApiRequest SetMethod(ApiRequestMethod method)
        {
            Method = method;
            return this;
        }

        public IApiRequest SetParameter(string key, string value)
        {
            QueryParameters[key] = value;
            return this;
        }

        public IApiRequest SetPath(string path)
        {
            Path = path;
            return this;
        }
    }
}
