/*
 * Collects the fields for creating a payment profile for one customer: a token, card number,
 * expiry, CVV and card type, the cardholder name, a billing address and a gateway handle. Only
 * CustomerId is marked required; every other field is an optional string or a nullable integer.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests
{
    public class PaymentProfileCreateRequest : IPaymentProfileRequest, IAggregateRequest
    {
        [Required]
        public long CustomerId { get; set; }
        public string ChargifyToken { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string FullNumber { get; set; }
        /// <summary>
        /// The expiry parts are nullable ints, so leaving one out gives null rather than zero.
        /// </summary>
        public int? ExpirationYear { get; set; }
        public int? ExpirationMonth { get; set; }
        public string CardType { get; set; }
        public string BillingZip { get; set; }
        public string BillingState { get; set; }
        public string BillingCountry { get; set; }
        public string BillingCity { get; set; }
        /// <summary>
        /// The attribute fixes the JSON key as billing_address_2, whatever rule the serializer uses
        /// to name the other properties.
        /// </summary>
        [JsonProperty("billing_address_2")]
        public string BillingAddress2 { get; set; }
        public string BillingAddress { get; set; }
        public string Cvv { get; set; }
        public string GatewayHandle { get; set; }
    }
}
