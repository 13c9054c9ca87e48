/*
 * Holds the JSON token parsed from a response body.
 */
using HonestSign.Helpers.Interfaces;
using Newtonsoft.Json.Linq;

namespace HonestSign.Helpers
{
    public class ApiResponse : IApiResponse
    {
        public JToken ResponceObject { get; set; }
    }
}
