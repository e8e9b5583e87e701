/*
 * Names one payment profile id in a subscription request; the file-scoped namespace declaration
 * covers the whole file.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests;

public class SubscriptionRemovePaymentProfileRequest : ISubscriptionRequest, IAggregateRequest
{
    [Required]
    public long PaymentProfileId { get; set; }
}
