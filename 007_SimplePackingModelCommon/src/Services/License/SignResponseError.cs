/*
 * Holds the failure kind read from a JSON response's errorCode field.
 */
using Newtonsoft.Json;

namespace SimplePacking.Model.Common.Services.License
{
    internal class SignResponseError
    {
        [JsonProperty("errorCode")]
        public ErrorCodes ErrorCode { get; set; }

        internal enum ErrorCodes
        {
            /// <summary>
            /// Without a custom converter, numeric codes map by position: 0 is Expired, 1
            /// NoDevicesAreRegistered.
            /// </summary>
            Expired,
            NoDevicesAreRegistered
        }
    }
}
