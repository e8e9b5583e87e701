/*
 * Splits one line item's share of a tax, keyed by Uid, into eligible, discounted, taxable and tax
 * amounts.
 */
namespace Bratalor.Chargify.Domain.Common.Models
{
    public class TaxLineItemBreakoutModel
    {
        public string Uid { get; set; } = null!;
        public decimal EligibleAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TaxableAmount { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
