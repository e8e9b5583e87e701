/*
 * Records one application of a credit note to an invoice: when it happened, the invoice's Uid, a
 * memo and the amount applied.
 */
using System;

namespace Bratalor.Chargify.Domain.CreditNote.Models
{
    public class CreditNoteApplicationModel
    {
        public string Uid { get; set; }

        public DateTime TransactionTime { get; set; }

        public string InvoiceUid { get; set; }

        public string Memo { get; set; }

        public decimal AppliedAmount { get; set; }
    }
}
