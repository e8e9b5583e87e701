/*
 * Identifies a subscription by its numeric ID; the parameterless constructor leaves Id at 0 until
 * it is set.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands
{
    public class SubscriptionIdentifier
    {
        public SubscriptionIdentifier()
        {
        }

        public SubscriptionIdentifier(long id)
        {
            Id = id;
        }

        public long Id { get; set; }
    }
}
