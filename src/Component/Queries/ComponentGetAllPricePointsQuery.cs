/*
 * Carries paging and a component's Id or Handle for listing its price points.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Component.Queries
{
    public class ComponentGetAllPricePointsQuery
    {
        /// <summary>
        /// Sets IncludeCurrencyPrices to false, the bool default, so currency prices stay off
        /// unless a caller opts in.
        /// </summary>
        public ComponentGetAllPricePointsQuery()
        {
            IncludeCurrencyPrices = false;
        }

        public PageParametersModel PageParameters { get; set; }

        public long? Id { get; set; }

        public string Handle { get; set; }

        public bool IncludeCurrencyPrices { get; set; }
    }
}
