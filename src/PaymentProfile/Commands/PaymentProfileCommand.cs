/*
 * Bundles a payment profile identifier with one request whose type must implement
 * IPaymentProfileRequest; both values are set once in the constructor and are only read
 * afterwards.
 */
using Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests;

namespace Bratalor.Chargify.Domain.PaymentProfile.Commands
{
    public class PaymentProfileCommand<T> where T : IPaymentProfileRequest
    {
        public PaymentProfileCommand(PaymentProfileIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public PaymentProfileIdentifier Identifier { get; }
        public T Request { get; }
    }
}
