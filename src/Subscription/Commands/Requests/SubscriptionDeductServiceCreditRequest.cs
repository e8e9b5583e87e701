using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-balances/deduct-service-credit
    /// </summary>
    public class SubscriptionDeductServiceCreditRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// The positive amount to deduct from balance. The specified amount must not be greater than the existing net service credits balance.
        /// </summary>
        [Required]
        public decimal Amount { get; set; } = default!;

        /// <summary>
        /// A description of the deduction; will be displayed in the ledger when viewed in Billing Portal or when accessed via the API.
        /// </summary>
        public string? Memo { get; set; }
    }
}
