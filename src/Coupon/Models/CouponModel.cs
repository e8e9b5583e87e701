/*
 * Holds one coupon's settings as a plain property bag: discount values, duration fields, lifecycle
 * dates, plus nested currency prices and restrictions. Most numeric settings are nullable, so an
 * absent value stays null instead of becoming 0.
 */
using System;
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Coupon.Models
{
    public class CouponModel
    {
        public bool AllowNegativeBalance { get; set; }

        /// <summary>
        /// Amount, AmountInCents and Percentage are separate nullable fields; nothing here keeps
        /// them in agreement or chooses one by DiscountType.
        /// </summary>
        public decimal? Amount { get; set; }

        public int? AmountInCents { get; set; }

        public bool ApplyOnCancelAtEndOfPeriod { get; set; }

        public DateTime? ArchivedAt { get; set; }

        public string Code { get; set; }

        public string CompoundingStrategy { get; set; }

        public IEnumerable<CouponCurrencyPriceModel> CurrencyPrices { get; set; }

        public int? ConversionLimit { get; set; }

        public IEnumerable<CouponRestrictionModel> CouponRestrictions { get; set; }

        /// <summary>
        /// Non-nullable dates such as CreatedAt and StartDate hold DateTime.MinValue when never
        /// set, unlike the nullable ArchivedAt, EndDate and UpdatedAt.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        public string Description { get; set; }

        public string DiscountType { get; set; }

        public int? DurationInterval { get; set; }

        public string DurationIntervalSpan { get; set; }

        public string DurationIntervalUnit { get; set; }

        public int? DurationPeriodCount { get; set; }

        public DateTime? EndDate { get; set; }

        public bool ExcludeMidPeriodAllocations { get; set; }

        public long Id { get; set; }

        public string Name { get; set; }

        public decimal? Percentage { get; set; }

        public long ProductFamilyId { get; set; }

        public string ProductFamilyName { get; set; }

        public bool Recurring { get; set; }

        public string RecurringScheme { get; set; }

        public bool Stackable { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public bool UseSiteExchangeRate { get; set; }
    }
}
