namespace Bratalor.Chargify.Domain.Customer.Commands.Requests
{
    /// <summary>
    /// A change sends the create fields; the customer comes from the command's identifier, and
    /// fields left null stay as they are.
    /// </summary>
    public class CustomerChangeRequest : CustomerCreateRequest
    {
    }
}
