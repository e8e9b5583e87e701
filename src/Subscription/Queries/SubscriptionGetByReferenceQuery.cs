/*
 * Query for one subscription by its reference string; Required rejects null, empty and whitespace
 * values.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Subscription.Queries
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/read-subscription-by-reference
    /// </summary>
    public class SubscriptionGetByReferenceQuery
    {
        [Required]
        public string Reference { get; set; } = default!;
    }
}
