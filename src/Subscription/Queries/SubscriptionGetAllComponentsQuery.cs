/*
 * Query for all components attached to the subscription whose ID is Id.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Subscription.Queries
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscription-components/list-components-for-subscription
    /// </summary>
    public class SubscriptionGetAllComponentsQuery
    {
        [Required]
        public long Id { get; set; }
    }
}
