/*
 * Carries the ID of the stored payment profile the subscription should use, sent alongside a
 * SubscriptionIdentifier in a SubscriptionCommand.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/change-stored-payment-profile
    /// </summary>
    public class SubscriptionChangePaymentProfileRequest : ISubscriptionRequest, IAggregateRequest
    {
        [Required]
        public long PaymentProfileId { get; set; }
    }
}
