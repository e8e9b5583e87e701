/*
 * The payment body nested in InvoiceCreatePaymentRequest; it does not implement IInvoiceRequest,
 * so it cannot serve as a command's request itself.
 */
namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceCreatePaymentPaymentRequest
    {
        public decimal Amount { get; set; }

        public string Memo { get; set; }

        public string Method { get; set; }

        public string Details { get; set; }
    }
}
