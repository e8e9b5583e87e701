/*
 * Has no members; as an ICustomerRequest its type alone names the remove operation inside a
 * CustomerCommand.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Customer.Commands.Requests
{
    public class CustomerRemoveRequest : ICustomerRequest
    {
    }
}
