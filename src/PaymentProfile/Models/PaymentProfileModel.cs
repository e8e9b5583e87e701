/*
 * Describes a payment profile as it is read back: the customer id, cardholder names, card details,
 * bank details, vault tokens, billing address and gateway settings. The card and bank fields sit
 * side by side on one type, and PaymentType is a plain string.
 */
using Newtonsoft.Json;

namespace Bratalor.Chargify.Domain.PaymentProfile.Models
{
    public class PaymentProfileModel
    {
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MaskedCardNumber { get; set; }
        public string CardType { get; set; }
        public int? ExpirationMonth { get; set; }
        public int? ExpirationYear { get; set; }
        public long CustomerId { get; set; }
        public string CurrentVault { get; set; }
        public string VaultToken { get; set; }
        public string BillingAddress { get; set; }
        /// <summary>
        /// The attribute fixes the JSON key as billing_address_2 instead of a name derived from the
        /// property.
        /// </summary>
        [JsonProperty("billing_address_2")]
        public string BillingAddress2 { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingZip { get; set; }
        public string BillingCountry { get; set; }
        public string CustomerVaultToken { get; set; }
        public string BankName { get; set; }
        public string MaskedBankRoutingNumber { get; set; }
        public string MaskedBankAccountNumber { get; set; }
        public string BankAccountType { get; set; }
        public string BankAccountHolderType { get; set; }
        public string PaymentType { get; set; }
        /// <summary>
        /// Verified is nullable, so a missing value stays null and is kept apart from false.
        /// </summary>
        public bool? Verified { get; set; }
        public string GatewayHandle { get; set; }
        /// <summary>
        /// SiteGatewaySettingId is nullable, so a profile can carry no setting id at all.
        /// </summary>
        public long? SiteGatewaySettingId { get; set; }
    }
}
