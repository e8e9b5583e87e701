namespace Bratalor.Chargify.Domain.Coupon.Models
{
    /// <summary>
    /// A product or component the coupon is limited to; ItemType names which of the two.
    /// </summary>
    public class CouponRestrictionModel
    {
        public long Id { get; set; }

        public string ItemType { get; set; }

        public long ItemId { get; set; }

        public string Name { get; set; }

        public string Handle { get; set; }
    }
}
