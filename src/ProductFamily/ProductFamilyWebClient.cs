/*
 * Maps product family queries and commands onto product_families paths, passing the product_family
 * root name on every call and wrapping a new family under that same key. A family can be read by
 * numeric id, read by handle through the lookup route, or listed a page at a time. It can also be
 * created or removed.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.ProductFamily.Commands;
using Bratalor.Chargify.Domain.ProductFamily.Commands.Requests;
using Bratalor.Chargify.Domain.ProductFamily.Models;
using Bratalor.Chargify.Domain.ProductFamily.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.ProductFamily
{
    /// <summary>
    /// Product families through the billing service's REST API.
    /// </summary>
    public class ProductFamilyWebClient : ChargifyWebClient, IProductFamilyWebClient
    {
        /// <summary>
        /// This is the root name for every read and write here, including the paged list.
        /// </summary>
        private const string Root = "product_family";

        public ProductFamilyWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<ProductFamilyModel> HandleAsync(ProductFamilyGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<ProductFamilyModel>(query, $"product_families/{query.Id}.json", Root, cancellationToken);
        }

        public Task<ProductFamilyModel> HandleAsync(ProductFamilyGetByHandleQuery query, CancellationToken cancellationToken = default)
        {
            // The handle goes in the query string of the lookup route, unlike ProductWebClient's
            // read by handle, which puts it in the path.
            return GetAsync<ProductFamilyModel>(query, WithQuery("product_families/lookup.json", ("handle", query.Handle)),
                Root, cancellationToken);
        }

        public Task<PagedResult<ProductFamilyModel>> HandleAsync(ProductFamilyGetAllQuery query, CancellationToken cancellationToken = default)
        {
            return GetPageAsync<ProductFamilyModel>(query, "product_families.json", query.PageParameters, Root, cancellationToken);
        }

        public Task<ProductFamilyModel> HandleAsync(
            ProductFamilyCommand<ProductFamilyCreateRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The new family is wrapped under product_family, the same key as the root name passed
            // for the reply.
            return SendAsync<ProductFamilyModel>(HttpMethod.Post, command.Request, "product_families.json",
                new { product_family = command.Request }, Root, cancellationToken);
        }

        public Task<ProductFamilyModel> HandleAsync(
            ProductFamilyCommand<ProductFamilyRemoveRequest> command,
            CancellationToken cancellationToken = default)
        {
            // Removal is a DELETE with no body, and it still reads back the family.
            return SendAsync<ProductFamilyModel>(HttpMethod.Delete, command.Request,
                $"product_families/{command.Identifier.Id}.json", null, Root, cancellationToken);
        }
    }
}
