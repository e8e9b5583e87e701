/*
 * Looks up a coupon by Code within a product family; [Required] rejects a null, empty or
 * whitespace Code.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Coupon.Queries
{
    public class CouponGetByCodeQuery
    {
        [Required]
        public long ProductFamilyId { get; set; }

        [Required]
        public string Code { get; set; }
    }
}
