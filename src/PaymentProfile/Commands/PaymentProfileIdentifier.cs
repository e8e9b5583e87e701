/*
 * Identifies a payment profile by its numeric id; the empty constructor leaves Id at zero.
 */
namespace Bratalor.Chargify.Domain.PaymentProfile.Commands
{
    public class PaymentProfileIdentifier
    {
        public PaymentProfileIdentifier()
        {
        }

        public PaymentProfileIdentifier(long id)
        {
            Id = id;
        }

        public long Id { get; set; }
    }
}
