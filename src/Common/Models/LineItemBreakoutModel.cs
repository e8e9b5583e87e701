/*
 * Splits one line item's share of a discount, keyed by the line's Uid, into eligible, discounted,
 * taxable and tax amounts.
 */
namespace Bratalor.Chargify.Domain.Common.Models
{
    public class LineItemBreakoutModel
    {
        public string Uid { get; set; } = null!;
        public decimal EligibleAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TaxableAmount { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
