/*
 * Filters for listing customers: paging, a date field with optional start and end times, a sort
 * order and free search text. Each filter is nullable or a reference, so null leaves it unset.
 */
using System;
using Bratalor.Chargify.Domain.Common.Models;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Customer.Queries
{
    public class CustomerGetAllQuery
    {
        public PageParametersModel PageParameters { get; set; }

        public DateFieldEnum? DateField { get; set; }

        public DateTime? StartDateTime { get; set; }

        public DateTime? EndDateTime { get; set; }

        public SortEnum? Sort { get; set; }

        public string SearchText { get; set; }
    }
}
