/*
 * Looks up a coupon by its own Id within a product family.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Coupon.Queries
{
    public class CouponGetByIdQuery
    {
        [Required]
        public long ProductFamilyId { get; set; }

        [Required]
        public long Id { get; set; }
    }
}
