/*
 * Pairs an invoice identifier with a request whose type T must implement IInvoiceRequest, so one
 * command shape serves each invoice request type.
 */
using Bratalor.Chargify.Domain.Invoice.Commands.Requests;

namespace Bratalor.Chargify.Domain.Invoice.Commands
{
    public class InvoiceCommand<T>
        where T : IInvoiceRequest
    {
        /// <summary>
        /// Stores both arguments unchanged; the get-only properties keep them fixed afterward.
        /// </summary>
        public InvoiceCommand(InvoiceIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public InvoiceIdentifier Identifier { get; }

        public T Request { get; }
    }
}
