/*
 * A removal request whose only field is an optional subscription id that may be null.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests
{
    public class PaymentProfileRemoveRequest : IPaymentProfileRequest, IAggregateRequest
    {
        public long? SubscriptionId { get; set; }
    }
}
