/*
 * Has the same allocation options as SubscriptionComponentAllocateRequest but with the component
 * ID inline, so a list of these can describe several allocations at once, as
 * SubscriptionPreviewAllocateComponentsRequest does.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    public class SubscriptionComponentAllocateWithComponentIdRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// Sets the same defaults: charges are not accrued, and both upgrades and downgrades are
        /// prorated.
        /// </summary>
        public SubscriptionComponentAllocateWithComponentIdRequest()
        {
            AccrueCharge = false;
            DowngradeCredit = "prorated";
            UpgradeCharge = "prorated";
        }

        [Required]
        public long ComponentId { get; set; }

        [Required]
        public decimal Quantity { get; set; }
        public string? Memo { get; set; }
        public bool AccrueCharge { get; set; }
        public string DowngradeCredit { get; set; }
        public string UpgradeCharge { get; set; }
    }
}
