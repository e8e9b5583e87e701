/*
 * Gives one price tier: the unit price for quantities from StartingQuantity up to an optional
 * EndingQuantity.
 */
namespace Bratalor.Chargify.Domain.Component.Models
{
    public class ComponentPricePointPriceModel
    {
        public long Id { get; set; }
        public long ComponentId { get; set; }
        public int StartingQuantity { get; set; }
        /// <summary>
        /// Null means the tier has no upper limit on quantity.
        /// </summary>
        public int? EndingQuantity { get; set; }
        public decimal UnitPrice { get; set; }
    }
}
