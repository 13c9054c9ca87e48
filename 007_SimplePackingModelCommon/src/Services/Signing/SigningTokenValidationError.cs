/*
 * A FluentResults error carrying the exception raised when a signing token fails validation for
 * any reason other than expiry.
 */
using System;
using FluentResults;

namespace SimplePacking.Model.Common.Services.Signing
{
    public class SigningTokenValidationError : Error
    {
        public Exception TokenValidationException { get; }

        public SigningTokenValidationError(Exception tokenValidationException)
        {
            TokenValidationException = tokenValidationException;
        }
    }
}
