/*
 * Filters for listing coupons in one product family, optionally narrowed to given Ids or Codes,
 * with paging.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Coupon.Queries
{
    public class CouponGetAllQuery
    {
        /// <summary>
        /// CurrencyPrices starts true, so currency prices are requested unless a caller sets it to
        /// false.
        /// </summary>
        public CouponGetAllQuery()
        {
            CurrencyPrices = true;
        }

        public PageParametersModel PageParameters { get; set; }

        public IEnumerable<long> Ids { get; set; }

        public IEnumerable<string> Codes { get; set; }

        public bool CurrencyPrices { get; set; }

        [Required]
        public long ProductFamilyId { get; set; }
    }
}
