/*
 * One line of a new invoice: title, quantity, unit price, tax flag and code, and a period range.
 */
using System;

namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceLineItemCreateRequest
    {
        public string Title { get; set; }

        public long Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        public bool Taxable { get; set; }

        public string TaxCode { get; set; }

        /// <summary>
        /// Both period bounds are non-nullable, so an unset bound holds DateTime.MinValue.
        /// </summary>
        public DateTime PeriodRangeStart { get; set; }

        public DateTime PeriodRangeEnd { get; set; }
    }
}
