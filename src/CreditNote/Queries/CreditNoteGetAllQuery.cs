/*
 * Filters for listing credit notes by subscription with paging; the nullable flags are named after
 * CreditNoteModel's nested collections, and null leaves a flag unset, distinct from false.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.CreditNote.Queries
{
    public class CreditNoteGetAllQuery
    {
        public bool? Applications { get; set; }

        public bool? Discounts { get; set; }

        public bool? LineItems { get; set; }

        public PageParametersModel PageParameters { get; set; }

        public bool? Refunds { get; set; }

        public long? SubscriptionId { get; set; }

        public bool? Taxes { get; set; }
    }
}
