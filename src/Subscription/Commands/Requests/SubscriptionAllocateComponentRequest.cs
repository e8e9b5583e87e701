/*
 * Names the component to allocate on a subscription by ID and nests the quantity and proration
 * options in Request.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests;

public class SubscriptionAllocateComponentRequest : ISubscriptionRequest, IAggregateRequest
{
    [Required]
    public long ComponentId { get; set; }

    [Required]
    public SubscriptionComponentAllocateRequest Request { get; set; } = default!;
}
