/*
 * Holds one component as a plain property bag with no behaviour: flags, timestamps, pricing fields
 * and a nested list of price tiers. [Required] marks only Id and Name, so DataAnnotations
 * validation checks just those two; every other member may stay at its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Component.Models
{
    public class ComponentModel
    {
        public bool AllowFractionalQuantities { get; set; }

        /// <summary>
        /// Archived and ArchivedAt are set independently, and nothing here keeps them consistent.
        /// </summary>
        public bool Archived { get; set; }

        public DateTime? ArchivedAt { get; set; }

        public DateTime CreatedAt { get; set; }

        public long? DefaultPricePointId { get; set; }

        public string DefaultPricePointName { get; set; }

        public string Description { get; set; }

        public string DowngradeCredit { get; set; }

        public string Handle { get; set; }

        public bool HideDateRangeOnInvoice { get; set; }

        [Required]
        public long Id { get; set; }

        public string Kind { get; set; }

        [Required]
        public string Name { get; set; }

        public long PricePointCount { get; set; }

        public string PricePointsUrl { get; set; }

        /// <summary>
        /// Each entry is a ComponentPriceModel; PricePointCount is a separate stored number, not
        /// derived from this list.
        /// </summary>
        public IEnumerable<ComponentPriceModel> Prices { get; set; }

        public string PricingScheme { get; set; }

        public long ProductFamilyId { get; set; }

        public string ProductFamilyName { get; set; }

        public bool Recurring { get; set; }

        public bool Taxable { get; set; }

        public string TaxCode { get; set; }

        public string UnitName { get; set; }
        
        public decimal? UnitPrice { get; set; }
        
        public DateTime UpdatedAt { get; set; }
        
        public string UpgradeCharge { get; set; }
    }
}
