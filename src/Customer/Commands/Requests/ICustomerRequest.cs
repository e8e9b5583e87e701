namespace Bratalor.Chargify.Domain.Customer.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a CustomerCommand can carry.
    /// </summary>
    public interface ICustomerRequest
    {
    }
}
