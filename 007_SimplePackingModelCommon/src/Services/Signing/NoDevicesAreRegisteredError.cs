/*
 * A shared FluentResults error returned when a signing token lacks a registered-device claim, or
 * lacks one for the requested device.
 */
using System.Security.Cryptography;
using FluentResults;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;

namespace SimplePacking.Model.Common.Services.Signing
{
    public class NoDevicesAreRegisteredError : Error
    {
        public static NoDevicesAreRegisteredError Instance { get; } = new();
    }
}
