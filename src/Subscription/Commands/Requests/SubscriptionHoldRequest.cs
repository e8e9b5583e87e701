using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-status/hold-subscription
    /// </summary>
    public class SubscriptionHoldRequest : ISubscriptionRequest, IAggregateRequest
    {
    }
}
