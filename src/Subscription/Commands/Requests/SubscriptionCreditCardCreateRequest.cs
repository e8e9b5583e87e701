using Newtonsoft.Json;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// Card details for a new payment profile; a token can take the place of the raw card fields.
    /// </summary>
    public class SubscriptionCreditCardCreateRequest
    {
        /// <summary>
        /// This is a token generated for the customer from your billing page.
        /// If using this, you do not have pass the full credit card info (number,
        /// card type, expiratoin, last name, first name, etc.)
        /// </summary>
        public string? ChargifyToken { get; set; }

        /// <summary>
        /// The credit card holder's name as it appears on the card.
        /// </summary>
        public string? LastName { get; set; }

        /// <summary>
        /// The card holder’s first name as it appears on the card.
        /// </summary>
        public string? FirstName { get; set; }

        /// <summary>
        /// Should contain only numbers, spaces, and dashes
        /// </summary>
        public string? FullNumber { get; set; }

        /// <summary>
        /// yyyy format
        /// </summary>
        public string? ExpirationYear { get; set; }

        /// <summary>
        /// mm format
        /// </summary>
        public string? ExpirationMonth { get; set; }
        /// <summary>
        /// Possible values currently include `visa`, `mastercard`, `amex`, `discover`.
        /// Other values are not currently whitelisted.
        /// This field was recently updated and is now slated for deprecation.
        /// Please don’t send invalid input, or you run the risk of breaking your integration as soon as we remove the field.
        /// </summary>
        public string? CardType { get; set; }

        /// <summary>
        /// Up to 20 characters.
        /// </summary>
        public string? BillingZip { get; set; }

        /// <summary>
        /// Only if country is US or CA. State or Providence
        /// </summary>
        public string? BillingState { get; set; }

        /// <summary>
        /// Country code must be in ISO 3166-1 alpha-2 format
        /// </summary>
        public string? BillingCountry { get; set; }

        /// <summary>
        /// Billing address lines are free text without checks here.
        /// </summary>
        public string? BillingCity { get; set; }

        [JsonProperty("billing_address_2")]
        public string? BillingAddress2 { get; set; }

        public string? BillingAddress { get; set; }

        /// <summary>
        /// Obsolete
        /// </summary>
        public string? GatewayHandle { get; set; }
    }
}
