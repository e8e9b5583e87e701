/*
 * Pairs a subscription ID with a typed request, with T limited to ISubscriptionRequest; the
 * constructor sets both once without null checks, and they are read-only afterwards.
 */
using Bratalor.Chargify.Domain.Subscription.Commands.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands
{
    public class SubscriptionCommand<T> 
        where T : ISubscriptionRequest
    {
        public SubscriptionCommand(SubscriptionIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public SubscriptionIdentifier Identifier { get; }

        public T Request { get; }
    }
}
