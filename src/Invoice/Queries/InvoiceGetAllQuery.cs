/*
 * Filters for listing invoices: status, subscription or group, a date field with date and
 * date-time bounds, sort and paging, plus flags named after InvoiceModel's nested collections.
 * Every filter is nullable or a reference, so null leaves it unset and a false flag differs from
 * an unset one.
 */
using System;
using Bratalor.Chargify.Domain.Common.Models;
using Bratalor.Chargify.Domain.Invoice.Models;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Invoice.Queries
{
    public class InvoiceGetAllQuery
    {
        public bool? Credits { get; set; }

        public InvoiceDateFieldEnum? DateField { get; set; }

        public bool? CustomFields { get; set; }

        public bool? Discounts { get; set; }

        /// <summary>
        /// The date and date-time bounds are independent pairs; which one applies is not decided
        /// here.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public DateTime? EndDateTime { get; set; }

        public bool? LineItems { get; set; }

        public PageParametersModel PageParameters { get; set; }

        public bool? Payments { get; set; }

        public bool? Refunds { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? StartDateTime { get; set; }

        public string Status { get; set; }

        public string SubscriptionGroupUid { get; set; }

        public long? SubscriptionId { get; set; }

        public SortEnum? Sort { get; set; }

        public bool? Taxes { get; set; }
    }
}
