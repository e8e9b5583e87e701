/*
 * Holds every editable setting of a product: price and billing interval, trial and initial charge
 * terms, expiration, signup and return options, address and card requirements, and tax settings.
 * Money amounts are whole cents. It has no ProductFamilyId, and unlike the create request it marks
 * Interval and IntervalUnit as required.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Product.Commands.Requests
{
    public class ProductChangeRequest : IProductRequest, IAggregateRequest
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
        /// <summary>
        /// InitialChargeInCents is nullable, so null leaves it unset rather than meaning zero; a
        /// value of 1500 becomes 15.00 when ProductModel converts it.
        /// </summary>
        public int? InitialChargeInCents { get; set; }
        [Required]
        public long Interval { get; set; }
        /// <summary>
        /// IntervalUnit is a required string, so a null, empty or whitespace unit fails validation.
        /// </summary>
        [Required]
        public string IntervalUnit { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// PriceInCents is a whole-cent long, so a value of 2500 corresponds to a ProductModel
        /// Price of 25.00.
        /// </summary>
        [Required]
        public long PriceInCents { get; set; }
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
        public int? TrialPriceInCents { get; set; }
        public string UpdateReturnParams { get; set; }
        public string UpdateReturnUrl { get; set; }
    }
}
