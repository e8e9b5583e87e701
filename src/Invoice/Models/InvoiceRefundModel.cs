/*
 * One refund on an invoice, tied to the refunded payment by PaymentId and carrying original and
 * applied amounts and transaction ids.
 */
using System;

namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoiceRefundModel
    {
        public DateTime TransactionTime { get; set; }

        public string Memo { get; set; }

        public decimal OriginalAmount { get; set; }

        public decimal AppliedAmount { get; set; }

        public long TransactionId { get; set; }

        public string GatewayTransactionId { get; set; }

        public long PaymentId { get; set; }
    }
}
