/*
 * Voids an invoice; Reason is optional text and may be null.
 */
namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceVoidRequest : IInvoiceRequest
    {
        public string Reason { get; set; }
    }
}
