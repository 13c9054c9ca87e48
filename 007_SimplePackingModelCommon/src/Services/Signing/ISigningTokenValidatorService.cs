/*
 * Checks signing token bytes in general or for one device code and reports a Result; the device
 * check also gives an optional expiry.
 */
using System;
using FluentResults;

namespace SimplePacking.Model.Common.Services.Signing
{
    public interface ISigningTokenValidatorService
    {
        Result ValidateToken(byte[] tokenData);

        Result ValidateTokenToUseOnDevice(byte[] tokenData, string deviceCode, out DateTime? expiresAt);
    }
}
