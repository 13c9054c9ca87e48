/*
 * FluentResults error for an expired subscription, reused through one static instance.
 */
using FluentResults;

namespace SimplePacking.Model.Common.Services.License
{
    public class SubscriptionExpiredError : Error
    {
        public static SubscriptionExpiredError Instance { get; } = new SubscriptionExpiredError();
    }
}
