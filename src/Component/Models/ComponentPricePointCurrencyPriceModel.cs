/*
 * Gives a price point's price in one currency, both as a number and as formatted text, along with
 * the ids linking it back to its price and price point.
 */
namespace Bratalor.Chargify.Domain.Component.Models
{
    public class ComponentPricePointCurrencyPriceModel
    {
        public long? Id { get; set; }
        public string Currency { get; set; } = null!;
        public decimal Price { get; set; }
        public string FormattedPrice { get; set; } = null!;
        public long PriceId { get; set; }
        public long PricePointId { get; set; }
    }
}
