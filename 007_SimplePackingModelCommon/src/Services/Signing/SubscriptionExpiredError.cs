/*
 * A shared FluentResults error returned when a signing token's lifetime has passed.
 */
using FluentResults;

namespace SimplePacking.Model.Common.Services.Signing
{
    public class SubscriptionExpiredError : Error
    {
        public static SubscriptionExpiredError Instance { get; } = new();
    }
}
