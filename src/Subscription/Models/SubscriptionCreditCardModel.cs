using Bratalor.Chargify.Domain.PaymentProfile.Models;

namespace Bratalor.Chargify.Domain.Subscription.Models
{
    /// <summary>
    /// A subscription's credit card is the service's payment profile, with the same fields.
    /// </summary>
    public class SubscriptionCreditCardModel : PaymentProfileModel
    {
    }
}
