/*
 * One coupon price in a given currency; Id and Price are nullable, so either may be left unset.
 */
namespace Bratalor.Chargify.Domain.Coupon.Models
{
    public class CouponCurrencyPriceModel
    {
        public long? Id { get; set; }

        public string Currency { get; set; }

        public decimal? Price { get; set; }

        public long CouponId { get; set; }
    }
}
