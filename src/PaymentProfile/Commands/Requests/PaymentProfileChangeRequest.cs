/*
 * Carries editable name and billing address fields for a payment profile; every field is optional,
 * and none of them has a validation attribute.
 */
using Newtonsoft.Json;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests
{
    public class PaymentProfileChangeRequest : IPaymentProfileRequest, IAggregateRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BillingAddress { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingZip { get; set; }
        public string BillingCountry { get; set; }
        /// <summary>
        /// The attribute fixes the JSON key as billing_address_2, and the property is typed object,
        /// so it accepts any JSON value.
        /// </summary>
        [JsonProperty("billing_address_2")]
        public object BillingAddress2 { get; set; }
    }
}
