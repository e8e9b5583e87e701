/*
 * A component as attached to a subscription: its allocated quantity, pricing scheme, price point
 * and descriptive fields from the component definition.
 */
namespace Bratalor.Chargify.Domain.Subscription.Models
{
    public class SubscriptionComponentModel
    {
        public long ComponentId { get; set; }
        public int SubscriptionId { get; set; }
        /// <summary>
        /// Decimal, so fractional quantities fit; AllowFractionalQuantities reports whether the
        /// component permits them.
        /// </summary>
        public decimal AllocatedQuantity { get; set; }
        public string? PricingScheme { get; set; }
        public string? Name { get; set; }
        public string? Kind { get; set; }
        public string? UnitName { get; set; }
        public long? PricePointId { get; set; }
        public string? PricePointHandle { get; set; }
        public string? PricePointType { get; set; }
        public string? PricePointName { get; set; }
        public bool Enabled { get; set; }
        public int UnitBalance { get; set; }
        public long Id { get; set; }
        /// <summary>
        /// CreatedAt, UpdatedAt and ArchivedAt are kept as raw strings, not DateTime, so callers
        /// must parse them themselves.
        /// </summary>
        public string? CreatedAt { get; set; }
        public string? UpdatedAt { get; set; }
        public string? ComponentHandle { get; set; }
        public string? ArchivedAt { get; set; }
        public string? Currency { get; set; }
        public bool Recurring { get; set; }
        public string? ProductFamilyHandle { get; set; }
        public string? Description { get; set; }
        public bool AllowFractionalQuantities { get; set; }
    }
}
