/*
 * Describes one tax charge: identity, title, source and rate text, the taxable and tax amounts,
 * and an optional per-line breakdown.
 */
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Common.Models
{
    public class TaxModel
    {
        public string Uid { get; set; } = null!;
        public string Title { get; set; } = null!;
        public string SourceType { get; set; } = null!;
        /// <summary>
        /// Unlike a discount's SourceId, this one is nullable, so a tax may carry no source id.
        /// </summary>
        public long? SourceId { get; set; }
        public string Percentage { get; set; } = null!;
        public decimal TaxableAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public IEnumerable<TaxLineItemBreakoutModel>? LineItemBreakouts { get; set; }
    }
}
