/*
 * Describes one discount applied to an amount: its identity, source and type, the eligible and
 * discounted amounts, and an optional per-line breakdown.
 */
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Common.Models
{
    public class DiscountModel
    {
        public string Uid { get; set; } = null!;
        public string Title { get; set; } = null!;
        public string Code { get; set; } = null!;
        public string SourceType { get; set; } = null!;
        public long SourceId { get; set; }
        public string DiscountType { get; set; } = null!;
        /// <summary>
        /// Percentage is kept as text, so it must be parsed before any arithmetic with the decimal
        /// amounts.
        /// </summary>
        public string Percentage { get; set; } = null!;
        public decimal EligibleAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        /// <summary>
        /// Stays null when no breakdown is given, so check for null before iterating.
        /// </summary>
        public IEnumerable<LineItemBreakoutModel>? LineItemBreakouts { get; set; }
    }
}
