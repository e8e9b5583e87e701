/*
 * One invoice event with its type, timestamp and invoice; EventData is typed as object, so callers
 * must inspect its runtime type before use.
 */
using System;

namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoiceEventModel
    {
        public long Id { get; set; }

        public string EventType { get; set; }

        public object EventData { get; set; }

        public DateTime Timestamp { get; set; }

        public InvoiceModel Invoice { get; set; }
    }
}
