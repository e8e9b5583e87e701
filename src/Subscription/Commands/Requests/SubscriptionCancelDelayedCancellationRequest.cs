using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-status/cancel-subscription-delayed
    /// </summary>
    public class SubscriptionCancelDelayedCancellationRequest : ISubscriptionRequest, IAggregateRequest
    {
    }
}
