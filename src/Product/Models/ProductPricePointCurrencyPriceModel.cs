/*
 * Holds one currency's price for a price point, linked by ProductPricePointId; Price is a nullable
 * decimal rather than cents, and a preformatted string sits beside it.
 */
namespace Bratalor.Chargify.Domain.Product.Models
{
    public class ProductPricePointCurrencyPriceModel
    {
        public long? Id { get; set; }
        public string Currency { get; set; }
        public decimal? Price { get; set; }
        public string FormattedPrice { get; set; }
        public long ProductPricePointId { get; set; }
        public string Role { get; set; }
    }
}
