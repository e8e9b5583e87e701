/*
 * Query for one subscription by its numeric ID.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Subscription.Queries
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/read-subscription
    /// </summary>
    public class SubscriptionGetByIdQuery
    {
        [Required]
        public long Id { get; set; }
    }
}
