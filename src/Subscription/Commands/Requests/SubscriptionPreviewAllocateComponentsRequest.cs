/*
 * Asks for a preview of several component allocations at once, with each entry naming its own
 * component.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests;

public class SubscriptionPreviewAllocateComponentsRequest : ISubscriptionRequest, IAggregateRequest
{
    /// <summary>
    /// Required rejects only null; an empty sequence passes validation.
    /// </summary>
    [Required]
    public IEnumerable<SubscriptionComponentAllocateWithComponentIdRequest> Allocations { get; set; } = default!;
}
