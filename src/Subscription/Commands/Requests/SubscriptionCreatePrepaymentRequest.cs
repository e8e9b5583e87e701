using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-balances/create-subscription-prepayment
    /// </summary>
    public class SubscriptionCreatePrepaymentRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// A prepayment is an upfront net credit made to a subscription.
        /// This amount will be charged immediately, and used up over time when usage-based charges or recurring charges are applied.
        /// This *amount in dollars* of the prepayment.
        /// Available from API 2.0.
        /// </summary>
        [Required]
        public decimal Amount { get; set; }

        /// <summary>
        /// The method the payment was collected through. Valid values are:
        /// 
        /// - credit_card
        /// - cash
        /// - check
        /// - bank_transfer
        /// - external (the payment has been collected through a gateway external to Chargify. Available from API v2.)
        /// - paypal_account (Available from API 2.0.)
        /// 
        /// Information for the method selected will also be required in details.
        /// </summary>
        [Required]
        public string Method { get; set; } = default!;

        /// <summary>
        /// A description specific to a single Prepayment.
        /// The available values to send via the API: `prompt` and `delegate`.
        /// This overrides the setting on the Site.
        /// More information here for the Site setting.
        /// </summary>
        [Required]
        public string Details { get; set; } = default!;

        /// <summary>
        /// A text description of the prepayment. Available from API 2.0.
        /// </summary>
        [Required]
        public string Memo { get; set; } = default!;

        /// <summary>
        /// If an ID is used, the payment profile will be added to the prepayment in the credits ledger.
        /// If this value isn’t used, the customer’s default payment method will be used.
        /// </summary>
        public long? PaymentProfileId { get; set; }
    }
}
