/*
 * Refund parameters for an invoice: amount, memo, the payment to refund and three flags, each
 * false unless set.
 */
namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceRefundRequest : IInvoiceRequest
    {
        public decimal Amount { get; set; }

        public string Memo { get; set; }

        public long PaymentId { get; set; }

        public bool External { get; set; }

        public bool ApplyCredit { get; set; }

        public bool VoidInvoice { get; set; }
    }
}
