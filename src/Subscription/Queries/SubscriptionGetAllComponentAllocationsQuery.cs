/*
 * Query for the allocation history of one component, ComponentId, on the subscription whose ID is
 * Id.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Subscription.Queries
{
    public class SubscriptionGetAllComponentAllocationsQuery
    {
        [Required]
        public long Id { get; set; }

        [Required]
        public long ComponentId { get; set; }
    }
}
