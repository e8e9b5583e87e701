/*
 * Asks for a preview of one component allocation by wrapping the same
 * SubscriptionAllocateComponentRequest used for a real allocation.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests;

/// <summary>
/// https://developers.chargify.com/docs/api-docs/0b9da73b3e725-preview-subscription-component-allocation
/// </summary>
public class SubscriptionPreviewAllocateComponentRequest : ISubscriptionRequest, IAggregateRequest
{
    [Required]
    public SubscriptionAllocateComponentRequest Request { get; set; } = default!;
}
