/*
 * Maps product and price point queries and commands onto the service's products and
 * product_families paths. Written products are wrapped under product, and the product root name is
 * passed for replies. Products are listed within a family and created under a family's path, while
 * reads, changes and archiving go through the product's own id or handle. Price points are read
 * either for one product or across all products, and the currency price switch is spelled
 * differently for each of the two routes.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Product.Commands;
using Bratalor.Chargify.Domain.Product.Commands.Requests;
using Bratalor.Chargify.Domain.Product.Models;
using Bratalor.Chargify.Domain.Product.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Product
{
    /// <summary>
    /// Products and their price points through the billing service's REST API.
    /// </summary>
    public class ProductWebClient : ChargifyWebClient, IProductWebClient
    {
        private const string Root = "product";

        public ProductWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<ProductModel> HandleAsync(ProductGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<ProductModel>(query, $"products/{query.Id}.json", Root, cancellationToken);
        }

        public Task<ProductModel> HandleAsync(ProductGetByHandleQuery query, CancellationToken cancellationToken = default)
        {
            // The handle is placed in the path as given.
            return GetAsync<ProductModel>(query, $"products/handle/{query.Handle}.json", Root,
                cancellationToken);
        }

        public Task<PagedResult<ProductModel>> HandleAsync(ProductGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // The listing is scoped to one product family, and include_archived carries the
            // query's flag.
            var path = WithQuery($"product_families/{query.ProductFamilyId}/products.json",
                ("include_archived", query.IncludeArchived));
            return GetPageAsync<ProductModel>(query, path, query.PageParameters, Root, cancellationToken);
        }

        public Task<PagedResult<ProductPricePointModel>> HandleAsync(ProductGetAllPricePointsQuery query, CancellationToken cancellationToken = default)
        {
            // With an Id, the per-product route gets currency_prices=true when prices are wanted;
            // without one, the site-wide route gets include=currency_prices. A false flag becomes
            // null on both routes, never false.
            var path = query.Id.HasValue
                ? WithQuery($"products/{query.Id}/price_points.json", ("currency_prices", query.IncludeCurrencyPrices ? true : null))
                : WithQuery("products_price_points.json", ("include", query.IncludeCurrencyPrices ? "currency_prices" : null));
            return GetPageAsync<ProductPricePointModel>(query, path, query.PageParameters, "price_points", cancellationToken);
        }

        public Task<ProductModel> HandleAsync(ProductCommand<ProductCreateRequest> command, CancellationToken cancellationToken = default)
        {
            var product = ToJson(command.Request);
            // The family id is carried in the path below, so it is dropped from the body copy
            // before sending.
            product.Remove("product_family_id");
            return SendAsync<ProductModel>(HttpMethod.Post, command.Request,
                $"product_families/{command.Request.ProductFamilyId}/products.json", new { product }, Root, cancellationToken);
        }

        public Task<ProductModel> HandleAsync(ProductCommand<ProductChangeRequest> command, CancellationToken cancellationToken = default)
        {
            return SendAsync<ProductModel>(HttpMethod.Put, command.Request, $"products/{command.Identifier.Id}.json",
                new { product = command.Request }, Root, cancellationToken);
        }

        public Task<ProductModel> HandleAsync(ProductCommand<ProductArchiveRequest> command, CancellationToken cancellationToken = default)
        {
            // Archiving is a DELETE with no body, and the archived product is read back.
            return SendAsync<ProductModel>(HttpMethod.Delete, command.Request, $"products/{command.Identifier.Id}.json", null,
                Root, cancellationToken);
        }
    }
}
