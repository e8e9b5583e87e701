using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-status/cancel-subscription
    /// </summary>
    public class SubscriptionCancelRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// Defaults to cancelling at period end, so a plain new request never cancels at once.
        /// </summary>
        public SubscriptionCancelRequest()
        {
            // Unset, the default is true rather than the bool default of false.
            CancelAtEndOfPeriod = true;
        }

        /// <summary>
        /// Unless this flag is set to `true`, the subscription will be immediately canceled.
        /// When set, the system will attempt to assess and charge the customers for any unpaid amounts incurred by the customer for their subscription.
        /// </summary>
        public bool CancelAtEndOfPeriod { get; set; }

        /// <summary>
        /// When the `cancel_at_end_of_period` attribute is set to `true`, you can specify an additional cancellation message.
        /// </summary>
        public string? CancellationMessage { get; set; }

        /// <summary>
        /// When the `cancel_at_end_of_period` attribute is set to `true`, this saves data about the reason for the cancellation to the subscription line item.
        /// Maximum length - 255 characters.
        /// </summary>
        public string? ReasonCode { get; set; }
    }
}
