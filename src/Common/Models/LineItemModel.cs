/*
 * Describes one invoice line: its text, quantity and unit price, subtotal, discount, tax and total
 * amounts, the billed period, and optional catalog references.
 */
using System;

namespace Bratalor.Chargify.Domain.Common.Models
{
    public class LineItemModel
    {
        public string Uid { get; set; } = null!;
        public string Title { get; set; } = null!;
        public string Description { get; set; } = null!;
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal SubtotalAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// Only a flag; the tier prices themselves are not carried here.
        /// </summary>
        public bool TieredUnitPrice { get; set; }
        public DateTime PeriodRangeStart { get; set; }
        public DateTime PeriodRangeEnd { get; set; }
        /// <summary>
        /// These four references are nullable, so a line need not point to a product, a version, a
        /// component or a price point.
        /// </summary>
        public long? ProductId { get; set; }
        public int? ProductVersion { get; set; }
        public long? ComponentId { get; set; }
        public long? PricePointId { get; set; }
    }
}
