/*
 * Describes a component price point: identity, name, type and pricing scheme, archive and audit
 * times, and optional lists of tiered prices and per-currency prices.
 */
using System;
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Component.Models
{
    public class ComponentPricePointModel
    {
        /// <summary>
        /// UseSiteExchangeRate starts as true, so it stays true unless something explicitly sets it
        /// to false after construction.
        /// </summary>
        public ComponentPricePointModel()
        {
            UseSiteExchangeRate = true;
        }

        public long Id { get; set; }
        public bool Default { get; set; }
        public string Name { get; set; } = null!;
        public string Type { get; set; } = null!;
        public string? PricingScheme { get; set; }
        public long ComponentId { get; set; }
        public string? Handle { get; set; }
        public bool UseSiteExchangeRate { get; set; }
        /// <summary>
        /// Null means the price point has not been archived.
        /// </summary>
        public DateTime? ArchivedAt { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Both lists are nullable and may be absent rather than empty.
        /// </summary>
        public IEnumerable<ComponentPricePointPriceModel>? Prices { get; set; }
        public IEnumerable<ComponentPricePointCurrencyPriceModel>? CurrencyPrices { get; set; }
    }
}
