/*
 * One payment applied to an invoice, with original and applied amounts, method, transaction and
 * gateway ids. TransactionTime is non-nullable, while ReceivedOn is nullable and stays null when
 * absent.
 */
using System;

namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoicePaymentModel
    {
        public string Uid { get; set; }

        public DateTime TransactionTime { get; set; }

        public DateTime? ReceivedOn { get; set; }

        public string Memo { get; set; }

        public decimal OriginalAmount { get; set; }

        public decimal AppliedAmount { get; set; }
        
        /// <summary>
        /// Nested method details; null when none were provided.
        /// </summary>
        public InvoicePaymentMethodModel PaymentMethod { get; set; }

        public long TransactionId { get; set; }

        public bool Prepayment { get; set; }

        public string GatewayTransactionId { get; set; }

        public string GatewayUsed { get; set; }
    }
}
