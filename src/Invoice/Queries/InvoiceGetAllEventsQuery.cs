/*
 * Filters for listing invoice events: event types, one invoice's Uid, paging, a since date or
 * since id, and WithChangeInvoiceStatus text. Null leaves each filter unset.
 */
using System;
using System.Collections.Generic;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Invoice.Queries
{
    public class InvoiceGetAllEventsQuery
    {
        public IEnumerable<string> EventTypes { get; set; }

        public string InvoiceUid { get; set; }

        public PageParametersModel PageParameters { get; set; }

        public DateTime? SinceDate { get; set; }

        public long? SinceId { get; set; }

        public string WithChangeInvoiceStatus { get; set; }
    }
}
