/*
 * Pairs a customer identifier with a request whose type T must implement ICustomerRequest.
 */
using Bratalor.Chargify.Domain.Customer.Commands.Requests;

namespace Bratalor.Chargify.Domain.Customer.Commands
{
    public class CustomerCommand<T>
        where T : ICustomerRequest
    {
        /// <summary>
        /// Stores both arguments as given, with no null check; the get-only properties keep them
        /// fixed afterward.
        /// </summary>
        public CustomerCommand(CustomerIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public CustomerIdentifier Identifier { get; }

        public T Request { get; }
    }
}
