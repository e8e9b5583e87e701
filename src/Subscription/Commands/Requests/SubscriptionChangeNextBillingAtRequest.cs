/*
 * Carries the new next-billing date for a subscription, paired with a SubscriptionIdentifier in a
 * SubscriptionCommand to reschedule its billing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/change-next-billing-at
    /// </summary>
    public class SubscriptionChangeNextBillingAtRequest : ISubscriptionRequest, IAggregateRequest
    {
        [Required]
        public DateTime NextBillingAt { get; set; }
    }
}
