/*
 * Sends HTTP requests built from an IApiRequest to paths under a fixed base URI and returns the
 * response body either as raw bytes or parsed as a JSON token. DoRequestAsync hands the network
 * work to DoRequestRawAsync and then parses the bytes, so both share the same URI, header and
 * cookie handling. One instance keeps a single cookie string across calls. Each response's
 * Set-Cookie header replaces it, and the next request sends it back. A lock guards it so
 * concurrent requests don't interleave reads and writes.
 */
using HonestSign.Helpers.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace HonestSign.Helpers
{
    public class ApiAccessor : IApiAccessor
    {
        /// <summary>
        /// Null when the base-URI-only constructor is used, and then no Authorization header is
        /// added.
        /// </summary>
        private readonly string m_authToken;
        private readonly Object m_cookiesLock = new Object();
        /// <summary>
        /// Cookie header value captured from the most recent response. It is shared by all requests
        /// on this instance and is only read or written under m_cookiesLock.
        /// </summary>
        private string m_cookies;

        public Uri BaseURI { get; }

        public ApiAccessor(Uri baseUri)
        {
            BaseURI = baseUri ?? throw new ArgumentNullException($"{nameof(baseUri)} is null");
        }

        public ApiAccessor(Uri baseUri, string authToken) : this(baseUri)
        {
            if (string.IsNullOrEmpty(authToken))
            {
                throw new ArgumentException($"{nameof(authToken)} is null or empty");
            }
            m_authToken = authToken;
        }

        /// <summary>
        /// Parses the whole raw body as one UTF-8 JSON token. A text/plain reply arrives already
        /// wrapped as an object with an id property, so it parses as well.
        /// </summary>
        public async Task<IApiResponse> DoRequestAsync(IApiRequest request)
        {
            var response = await DoRequestRawAsync(request);

            using (var ms = new MemoryStream(response.RawData))
            {
                using (var textReader = new StreamReader(ms, Encoding.UTF8))
                {
                    var jsonData = await
                    JToken.LoadAsync(new JsonTextReader(textReader));
                    return new ApiResponse
                    {
                        ResponceObject = jsonData
                    };
                }
            }
        }

        public IApiRequest MakeRequest()
        {
            return new ApiRequest();
        }

        /// <summary>
        /// Builds the URI, method, headers, cookie and body, then sends the request. It reads the
        /// body into a byte array using one of three strategies, chosen from the response's content
        /// type and declared length.
        /// </summary>
        public async Task<IApiRawResponse> DoRequestRawAsync(IApiRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException($"{nameof(request)} is null");
            }
            if (string.IsNullOrEmpty(request.Path))
            {
                throw new InvalidOperationException($"{nameof(request.Path)} can't be null or empty");
            }
            var uriBuilder = new UriBuilder(BaseURI);
            // Setting Path replaces any path already on BaseURI rather than appending to it.
            uriBuilder.Path = request.Path;

            var sb = new StringBuilder();
            // Each key and value is percent-escaped and joined with '&'. For example, {a: "1", b:
            // "x y"} gives "a=1&b=x%20y&", and the trailing '&' is then cut. With no parameters,
            // the query from BaseURI is kept unchanged.
            foreach (var kv in request.QueryParameters)
            {
                sb.Append(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value) + "&");
            }
            string query = sb.ToString();
            if (!string.IsNullOrEmpty(query))
            {
                query = query.Remove(query.Length - 1);
                uriBuilder.Query = query;
            }

            var httpRequest = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            // Zero by default, so a request without content still declares a length. It is
            // overwritten below when content is present.
            httpRequest.ContentLength = 0;

            switch (request.Method)
            {
                case ApiRequestMethod.GET:
                    httpRequest.Method = "GET";
                    break;

                case ApiRequestMethod.POST:
                    httpRequest.Method = "POST";
                    break;

                case ApiRequestMethod.DELETE:
                    httpRequest.Method = "DELETE";
                    break;

                case ApiRequestMethod.PUT:
                    httpRequest.Method = "PUT";
                    break;

                default:
                    throw new InvalidOperationException($"unknown {nameof(ApiRequestMethod)} value {request.Method}");
            }

            if (m_authToken != null)
            {
                httpRequest.Headers.Add("Authorization", m_authToken ?? "");
            }
            // These headers are set after Authorization using the indexer, so a request-supplied
            // header with the same name replaces it.
            foreach (var kv in request.Headers)
            {
                httpRequest.Headers[kv.Key] = kv.Value;
            }
            // The connection is closed after the response instead of being kept for reuse.
            httpRequest.KeepAlive = false;

            lock (m_cookiesLock)
            {
                if (m_cookies != null)
                {
                    httpRequest.Headers.Add("Cookie", m_cookies);
                }
            }

            byte[] contentData;

            // JObject content is sent as compact JSON. String content is sent as its UTF-8 bytes.
            // Any other type throws InvalidDataException before the request stream is opened.
            if (request.Content != null)
            {
                if (request.Content is JObject jo)
                {
                    httpRequest.ContentType = "application/json";
                    contentData = Encoding.UTF8.GetBytes(jo.ToString(Formatting.None));
                }
                else if (request.Content is string s)
                {
                    httpRequest.ContentType = "applicatoin/base64";
                    contentData = Encoding.UTF8.GetBytes(s);
                }
                else
                {
                    throw new InvalidDataException($"Неверный тип {nameof(request.Content)}");
                }

                httpRequest.ContentLength = contentData.Length;
                using (var requestStream = await httpRequest.GetRequestStreamAsync())
                {
                    await requestStream.WriteAsync(contentData, 0, contentData.Length);
                }
            }

            // GetResponseAsync throws a WebException for error status codes, and in that case the
            // stored cookies stay unchanged.
            var webResponse = await httpRequest.GetResponseAsync();

            using (var response = (HttpWebResponse)webResponse)
            {
                lock (m_cookiesLock)
                {
                    // The stored value is replaced, not merged. A response without Set-Cookie
                    // clears it, so the next request sends no Cookie header.
                    m_cookies = response.Headers["Set-Cookie"];
                }

                using (var responseStream = response.GetResponseStream())
                {
                    // This is an exact string match, so a text/plain type spelled or spaced
                    // differently falls through to the byte paths below.
                    if (response.ContentType == "text/plain;charset=UTF-8")
                    {
                        // The body is read to the end of the stream, whether or not a length was
                        // declared.
                        using (var textStream = new MemoryStream())
                        {
                            await responseStream.CopyToAsync(textStream);
                            contentData = textStream.ToArray();
                        }
                        if (response.ContentLength >= 0 && contentData.Length < response.ContentLength)
                        {
                            throw new EndOfStreamException("Response ended before the declared content length");
                        }

                        var responseText = System.Text.Encoding.UTF8.GetString(contentData);
                        // Wraps the text as JSON so DoRequestAsync can parse it. For a body abc,
                        // the bytes become {"id" : "{abc}"}, with the braces kept inside the
                        // string value.
                        responseText = "{\"id\" : \"{" + responseText + "}\"}";
                        contentData = System.Text.Encoding.UTF8.GetBytes(responseText);

                        return new ApiRawResponse
                        {
                            RawData = contentData
                        };
                    }

                    // A length of -1 means no Content-Length was sent. The body is then collected
                    // in 1024-byte chunks until a read returns 0.
                    if (response.ContentLength == -1)
                    {
                        List<byte> res = new List<byte>();
                        while (responseStream.CanRead)
                        {
                            contentData = new byte[1024];
                            int read = await responseStream.ReadAsync(contentData, 0, contentData.Length);
                            if (read <= 0)
                            {
                                break;
                            }
                            res.AddRange(contentData.Take(read));
                        }
                        return new ApiRawResponse
                        {
                            RawData = res.AsEnumerable().ToArray()
                        };
                    }

                    // When the length is known, a buffer of exactly that size is filled by reading
                    // in a loop.
                    contentData = new byte[response.ContentLength];

                    // ReadAsync may return fewer bytes than requested, so the offset advances by
                    // each count until the buffer is full.
                    int totalRead1 = 0;
                    while (totalRead1 != contentData.Length)
                    {
                        int read = await responseStream.ReadAsync(contentData, totalRead1, contentData.Length - totalRead1);
                        if (read <= 0)
                        {
                            throw new EndOfStreamException("Response ended before the declared content length");
                        }
                        totalRead1 += read;
                    }

                    return new ApiRawResponse
                    {
                        RawData = contentData
                    };
                }
            }
        }
    }
    /// <summary>
    /// Holds the body bytes returned by DoRequestRawAsync.
    /// </summary>
    public class ApiRawResponse : IApiRawResponse
    {
        public byte[] RawData { get; set; }
    }
}
