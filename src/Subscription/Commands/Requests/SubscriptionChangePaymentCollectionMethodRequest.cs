/*
 * Carries the payment collection method a subscription should switch to; the string starts null,
 * so Required validation fails until it is set, and empty or whitespace values also fail.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/change-payment-collection-method
    /// </summary>
    public class SubscriptionChangePaymentCollectionMethodRequest : ISubscriptionRequest, IAggregateRequest
    {
        [Required]
        public string PaymentCollectionMethod { get; set; } = default!;
    }
}
