/*
 * FluentResults error reporting that no devices are registered, shared as one static instance.
 */
using FluentResults;

namespace SimplePacking.Model.Common.Services.License
{
    public class NoDevicesAreRegisteredError : Error
    {
        public static NoDevicesAreRegisteredError Instance { get; } = new NoDevicesAreRegisteredError();
    }
}
