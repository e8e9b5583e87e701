using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions-preview/create-subscription-preview
    /// </summary>
    public class SubscriptionCreatePreviewRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// Subscription
        /// </summary>
        public SubscriptionCreateRequest Request { get; set; } = default!;
    }
}
