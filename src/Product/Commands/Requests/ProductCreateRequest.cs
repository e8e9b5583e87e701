/*
 * Holds the settings for a new product: the required ProductFamilyId, price and billing interval,
 * trial and initial charge terms, expiration, signup and return options, address and card
 * requirements, and tax settings. Money amounts are in whole cents, and the nullable fields may be
 * left unset.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Product.Commands.Requests
{
    public class ProductCreateRequest : IProductRequest, IAggregateRequest
    {
        [Required]
        public bool AutoCreateSignupPage { get; set; }
        public string AccountingCode { get; set; }
        public string Description { get; set; }
        public int? ExpirationInterval { get; set; }
        public string ExpirationIntervalUnit { get; set; }
        public string Handle { get; set; }
        [Required]
        public bool InitialChargeAfterTrial { get; set; }
        public int? InitialChargeInCents { get; set; }
        /// <summary>
        /// Interval and IntervalUnit have no Required attribute here, unlike in
        /// ProductChangeRequest, so a blank IntervalUnit passes validation.
        /// </summary>
        public long Interval { get; set; }
        public string IntervalUnit { get; set; }
        public string Name { get; set; }
        [Required]
        public long PriceInCents { get; set; }
        /// <summary>
        /// ProductFamilyId ties the new product to a family; ProductChangeRequest has no such
        /// field.
        /// </summary>
        [Required]
        public long ProductFamilyId { get; set; }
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
        public string TrialType { get; set; }
        public int? TrialInterval { get; set; }
        public string TrialIntervalUnit { get; set; }
        /// <summary>
        /// TrialPriceInCents is nullable like the other optional cent amounts; a value of 99
        /// becomes 0.99 when ProductModel converts it.
        /// </summary>
        public int? TrialPriceInCents { get; set; }
        public string UpdateReturnParams { get; set; }
        public string UpdateReturnUrl { get; set; }
    }
}
