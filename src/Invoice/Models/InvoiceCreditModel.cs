/*
 * One credit applied to an invoice from a credit note, with original and applied amounts.
 * TransactionTime is kept as text, not parsed to a date.
 */
namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoiceCreditModel
    {
        public string Uid { get; set; }

        public string CreditNoteNumber { get; set; }

        public string CreditNoteUid { get; set; }

        public string TransactionTime { get; set; }

        public string Memo { get; set; }

        public decimal OriginalAmount { get; set; }

        public decimal AppliedAmount { get; set; }
    }
}
