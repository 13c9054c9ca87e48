/*
 * Declares an API access contract: a caller builds a request with MakeRequest against BaseURI,
 * then sends it asynchronously and gets back either a JSON token or the raw response bytes.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HonestSign.Helpers.Interfaces
{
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

        Task<IApiResponse> DoRequestAsync(IApiRequest request);

        Task<IApiRawResponse> DoRequestRawAsync(IApiRequest request);
    }
}
