using System;
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Subscription.Models
{
    /// <summary>
    /// What a signup would bill for its first period, all amounts in cents.
    /// </summary>
    public class SubscriptionPreviewCurrentBillingManifestModel
    {
        public IEnumerable<SubscriptionPreviewLineItemModel> LineItems { get; set; } = default!;
        public int TotalInCents { get; set; }
        public int TotalDiscountInCents { get; set; }
        public int TotalTaxInCents { get; set; }
        public int SubtotalInCents { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string? PeriodType { get; set; }
        public int ExistingBalanceInCents { get; set; }
    }
}
