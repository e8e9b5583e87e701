/*
 * One entry from a subscription component's allocation history: quantity before and after, when it
 * happened and which proration schemes applied.
 */
using System;

namespace Bratalor.Chargify.Domain.Subscription.Models
{
    public class SubscriptionComponentAllocationModel
    {
        /// <summary>
        /// The strings are declared non-null but start as null through default!, and stay null
        /// until assigned.
        /// </summary>
        public string Memo { get; set; } = default!;
        public DateTime Timestamp { get; set; }
        public decimal Quantity { get; set; }
        public decimal PreviousQuantity { get; set; }
        public long ComponentId { get; set; }
        public long SubscriptionId { get; set; }
        public string ProrationUpgradeScheme { get; set; } = default!;
        public string ProrationDowngradeScheme { get; set; } = default!;
    }
}
