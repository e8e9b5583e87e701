/*
 * Filters for listing subscriptions: customer, product, price point, state, a date range on a
 * chosen date field, metafield matches and free search text, plus paging and sort order. Every
 * filter is nullable, so a caller sets only the ones it needs.
 */
using System;
using System.Collections.Generic;
using ZettaVision.CloudCore.Domain.Models;
using Bratalor.Chargify.Domain.Common.Models;
using Bratalor.Chargify.Domain.Subscription.Models;

namespace Bratalor.Chargify.Domain.Subscription.Queries
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/list-subscriptions
    /// </summary>
    public class SubscriptionGetAllQuery
    {
        public long? CustomerId { get; set; }

        public PageParametersModel? PageParameters { get; set; }

        public SortEnum? Sort { get; set; }

        public SubscripitonSortFieldEnum? SortField { get; set; }

        public SubscriptionDateFieldEnum? DateField { get; set; }

        public DateTime? StartDateTime { get; set; }

        public DateTime? EndDateTime { get; set; }

        public long? ProductId { get; set; }

        public long? ProductPricePointId { get; set; }

        public string? State { get; set; }

        /// <summary>
        /// Metafield name-to-value pairs to match on.
        /// </summary>
        public Dictionary<string, string>? Metafields { get; set; }

        public string? SearchText { get; set; }
    }
}
