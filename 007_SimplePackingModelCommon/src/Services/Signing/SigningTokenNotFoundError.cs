/*
 * A FluentResults error type, exposed as one shared static instance.
 */
using FluentResults;

namespace SimplePacking.Model.Common.Services.Signing
{
    public class SigningTokenNotFoundError : Error
    {
        public static SigningTokenNotFoundError Instance { get; } = new();
    }
}
