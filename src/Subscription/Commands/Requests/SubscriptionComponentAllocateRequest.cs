/*
 * Holds the quantity and proration options for allocating units of one component; the component
 * itself is named by the wrapping SubscriptionAllocateComponentRequest.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    public class SubscriptionComponentAllocateRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// These defaults apply unless a caller overrides them after construction: no accrual,
        /// prorated credit on downgrade and prorated charge on upgrade.
        /// </summary>
        public SubscriptionComponentAllocateRequest()
        {
            AccrueCharge = false;
            DowngradeCredit = "prorated";
            UpgradeCharge = "prorated";
        }

        [Required]
        public decimal Quantity { get; set; }
        public string? Memo { get; set; }
        public bool AccrueCharge { get; set; }
        public string DowngradeCredit { get; set; }
        public string UpgradeCharge { get; set; }
    }
}
