/*
 * One price tier of a component, linked to it by ComponentId and to a price point by PricePointId.
 */
namespace Bratalor.Chargify.Domain.Component.Models
{
    public class ComponentPriceModel
    {
        public long ComponentId { get; set; }

        /// <summary>
        /// Nullable, unlike StartingQuantity, so only the tier's end can be absent.
        /// </summary>
        public int? EndingQuantity { get; set; }

        public string FormattedUnitPrice { get; set; }

        public long Id { get; set; }

        public long PricePointId { get; set; }

        public long StartingQuantity { get; set; }

        public decimal UnitPrice { get; set; }
    }
}
