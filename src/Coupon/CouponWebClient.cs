/*
 * Maps coupon reads onto the billing service's routes through the shared base client: one coupon
 * by family and id, one by code, and one page of a family's coupons. Each answer is taken out of
 * its "coupon" wrapper, with list items unwrapped one by one, and a 404 gives null.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Coupon.Models;
using Bratalor.Chargify.Domain.Coupon.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Coupon
{
    /// <summary>
    /// Reads coupons through the billing service's REST API.
    /// </summary>
    public class CouponWebClient : ChargifyWebClient, ICouponWebClient
    {
        private const string Root = "coupon";

        public CouponWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<CouponModel> HandleAsync(CouponGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<CouponModel>(query, $"product_families/{query.ProductFamilyId}/coupons/{query.Id}.json", Root,
                cancellationToken);
        }

        public Task<CouponModel> HandleAsync(CouponGetByCodeQuery query, CancellationToken cancellationToken = default)
        {
            // Both the family id and the code go into the query string, because this route's path
            // names no family.
            return GetAsync<CouponModel>(query,
                WithQuery("coupons/find.json", ("product_family_id", query.ProductFamilyId), ("code", query.Code)), Root,
                cancellationToken);
        }

        public Task<PagedResult<CouponModel>> HandleAsync(CouponGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // Ids and codes are joined with commas, so [1, 2] becomes filter[ids]=1,2 (escaped); a
            // null or empty list leaves its filter out.
            var path = WithQuery($"product_families/{query.ProductFamilyId}/coupons.json",
                ("filter[ids]", Joined(query.Ids)), ("filter[codes]", Joined(query.Codes)),
                ("currency_prices", query.CurrencyPrices));
            return GetPageAsync<CouponModel>(query, path, query.PageParameters, Root, cancellationToken);
        }
    }
}
