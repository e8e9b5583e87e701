/*
 * Identifies a coupon by its product family and its own id.
 */
namespace Bratalor.Chargify.Domain.Coupon.Commands
{
    public class CouponIdentifier
    {
        /// <summary>
        /// Lets initializers or deserializers build the object; both ids then stay 0 until set.
        /// </summary>
        public CouponIdentifier()
        {
        }

        public CouponIdentifier(long productFamilyId, long id)
        {
            ProductFamilyId = productFamilyId;
            Id = id;
        }

        public long ProductFamilyId { get; set; }
        public long Id { get; set; }
    }
}
