/*
 * Describes a product as it is read back, including its family, timestamps and version number.
 * Money is stored as whole cents and is exposed again as decimal amounts through three computed,
 * get-only properties that divide by 100. The two nullable amounts stay null when their cents
 * value is absent.
 */
using System.ComponentModel.DataAnnotations;
using Bratalor.Chargify.Domain.ProductFamily.Models;

namespace Bratalor.Chargify.Domain.Product.Models
{
    public class ProductModel
    {
        [Required]
        public bool AutoCreateSignupPage { get; set; }
        public string AccountingCode { get; set; }
        /// <summary>
        /// ArchivedAt is nullable, so null is kept apart from any date, while CreatedAt and
        /// UpdatedAt always hold a value.
        /// </summary>
        public DateTime? ArchivedAt { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Description { get; set; }
        public int? ExpirationInterval { get; set; }
        public string ExpirationIntervalUnit { get; set; }
        public string Handle { get; set; }
        [Required]
        public long Id { get; set; }
        /// <summary>
        /// With an InitialChargeInCents of 1999, HasValue is true and the result is 1999 / 100 =
        /// 19.99. Decimal division keeps the cents exact, and a null cents value gives null.
        /// </summary>
        public decimal? InitialCharge => InitialChargeInCents.HasValue
            ? Convert.ToDecimal(InitialChargeInCents) / 100
            : null;
        [Required]
        public bool InitialChargeAfterTrial { get; set; }
        public int? InitialChargeInCents { get; set; }
        public long Interval { get; set; }
        public string IntervalUnit { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Price has no null case because PriceInCents is a non-nullable long, so 2500 gives 25 and
        /// 0 gives 0.
        /// </summary>
        public decimal Price => Convert.ToDecimal(PriceInCents) / 100;
        [Required]
        public long PriceInCents { get; set; }
        [Required]
        public ProductFamilyModel ProductFamily { get; set; }
        [Required]
        public bool RequestBillingAddress { get; set; }
        [Required]
        public bool RequestCreditCard { get; set; }
        [Required]
        public bool RequestShippingAddress { get; set; }
        [Required]
        public bool RequireBillingAddress { get; set; }
        [Required]
        public bool RequireCreditCard { get; set; }
        [Required]
        public bool RequireShippingAddress { get; set; }
        public string ReturnParams { get; set; }
        public string ReturnURL { get; set; }
        [Required]
        public bool Taxable { get; set; }
        public string TaxCode { get; set; }
        public int? TrialInterval { get; set; }
        public string TrialIntervalUnit { get; set; }
        /// <summary>
        /// TrialPrice follows the same rule as InitialCharge: a TrialPriceInCents of 99 gives 0.99,
        /// and null gives null.
        /// </summary>
        public decimal? TrialPrice => TrialPriceInCents.HasValue
            ? Convert.ToDecimal(TrialPriceInCents) / 100
            : null;
        public int? TrialPriceInCents { get; set; }
        public string TrialType { get; set; }
        [Required]
        public DateTime UpdatedAt { get; set; }
        public string UpdateReturnParams { get; set; }
        public string UpdateReturnUrl { get; set; }
        public long VersionNumber { get; set; }
    }
}
