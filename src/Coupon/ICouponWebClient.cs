/*
 * Declares the client lookups for coupons: a single coupon by id or by code, or a page of coupons.
 * The query type picks the overload.
 */
using Bratalor.Chargify.Domain.Coupon.Models;
using Bratalor.Chargify.Domain.Coupon.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Coupon
{
    public interface ICouponWebClient
    {
        Task<CouponModel> HandleAsync(CouponGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<CouponModel> HandleAsync(CouponGetByCodeQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<CouponModel>> HandleAsync(CouponGetAllQuery query, CancellationToken cancellationToken = default);
    }
}
