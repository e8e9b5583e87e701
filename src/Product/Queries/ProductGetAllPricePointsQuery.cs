/*
 * Describes a paged price point listing with an optional id and an IncludeCurrencyPrices flag,
 * which the constructor starts at false.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Product.Queries
{
    public class ProductGetAllPricePointsQuery
    {
        public ProductGetAllPricePointsQuery()
        {
            IncludeCurrencyPrices = false;
        }

        public PageParametersModel PageParameters { get; set; }
        public long? Id { get; set; }
        public bool IncludeCurrencyPrices { get; set; }
    }
}
