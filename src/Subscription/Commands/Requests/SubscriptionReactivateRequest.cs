/*
 * Carries three options for reactivating a subscription, and each option gets a default in the
 * constructor.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    public class SubscriptionReactivateRequest : ISubscriptionRequest, IAggregateRequest
    {
        /// <summary>
        /// PreserveBalance and Resume start false and UseCreditsAndPrepayments starts true, so a
        /// caller who sets nothing gets that combination.
        /// </summary>
        public SubscriptionReactivateRequest() : base()
        {
            PreserveBalance = false;
            Resume = false;
            UseCreditsAndPrepayments = true;
        }

        [Required]
        public bool PreserveBalance { get; set; }
        [Required]
        public bool Resume { get; set; }
        [Required]
        public bool UseCreditsAndPrepayments { get; set; }
    }
}
