/*
 * Collects the fields of an import request for one customer: card type, last four digits, expiry,
 * current vault, vault and customer vault tokens, a billing address and a gateway handle. Unlike
 * the create request, it has no full card number or CVV field, and only CustomerId is marked
 * required.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests
{
    public class PaymentProfileImportRequest : IPaymentProfileRequest, IAggregateRequest
    {
        [Required]
        public long CustomerId { get; set; }
        public string CardType { get; set; }
        public string LastFour { get; set; }
        public int? ExpirationYear { get; set; }
        public int? ExpirationMonth { get; set; }
        public string CurrentVault { get; set; }
        public string VaultToken { get; set; }
        public string CustomerVaultToken { get; set; }
        public string BillingZip { get; set; }
        public string BillingState { get; set; }
        public string BillingCountry { get; set; }
        public string BillingCity { get; set; }
        /// <summary>
        /// The attribute pins the JSON key to billing_address_2 for this property.
        /// </summary>
        [JsonProperty("billing_address_2")]
        public string BillingAddress2 { get; set; }
        public string BillingAddress { get; set; }
        public string GatewayHandle { get; set; }
    }
}
