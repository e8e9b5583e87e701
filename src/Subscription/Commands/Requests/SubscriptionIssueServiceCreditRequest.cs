using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-balances/issue-service-credit
    /// </summary>
    public class SubscriptionIssueServiceCreditRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// The positive amount to add to balance.
        /// </summary>
        [Required]
        public decimal Amount { get; set; }

        /// <summary>
        /// A description of the credit; will be displayed in the ledger when viewed in Billing Portal or when accessed via the API.
        /// </summary>
        public string? Memo { get; set; }
    }
}
