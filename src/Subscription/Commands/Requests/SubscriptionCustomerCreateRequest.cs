using Bratalor.Chargify.Domain.Customer.Commands.Requests;

namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// A signup's new customer follows the schema of the Create Customer request.
    /// </summary>
    public class SubscriptionCustomerCreateRequest : CustomerCreateRequest
    {
    }
}
