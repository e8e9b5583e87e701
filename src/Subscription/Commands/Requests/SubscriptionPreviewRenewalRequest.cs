/*
 * An empty subscription request type with no fields of its own.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    public class SubscriptionPreviewRenewalRequest : ISubscriptionRequest, IAggregateRequest
    {
    }
}
