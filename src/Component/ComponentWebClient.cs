/*
 * Maps each component query and command onto a route of the billing service and hands it to the
 * shared base client. That client validates the request, sends it and takes each answer out of its
 * "component" wrapper. Single reads give null on a 404 and lists come back as one page. The price
 * point query may first resolve a handle through this class's own handle lookup before it lists
 * anything.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Component.Commands;
using Bratalor.Chargify.Domain.Component.Commands.Requests;
using Bratalor.Chargify.Domain.Component.Models;
using Bratalor.Chargify.Domain.Component.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Component
{
    /// <summary>
    /// Components and their price points through the billing service's REST API.
    /// </summary>
    public class ComponentWebClient : ChargifyWebClient, IComponentWebClient
    {
        /// <summary>
        /// The JSON key that wraps a single component; the items of a list are unwrapped the same
        /// way, one by one.
        /// </summary>
        private const string Root = "component";

        public ComponentWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<ComponentModel> HandleAsync(ComponentGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<ComponentModel>(query, $"product_families/{query.ProductFamilyId}/components/{query.Id}.json", Root,
                cancellationToken);
        }

        public Task<ComponentModel> HandleAsync(ComponentGetByHandleQuery query, CancellationToken cancellationToken = default)
        {
            // The handle goes into the query string, escaped, rather than into the path.
            return GetAsync<ComponentModel>(query, WithQuery("components/lookup.json", ("handle", query.Handle)), Root,
                cancellationToken);
        }

        public Task<PagedResult<ComponentModel>> HandleAsync(ComponentGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // A ComponentFamilyId puts the request on the product_families route; without one, the
            // site-wide list is asked for.
            var path = query.ComponentFamilyId.HasValue
                ? $"product_families/{query.ComponentFamilyId}/components.json"
                : "components.json";
            // include_archived is dropped from the query when its value is null, as WithQuery
            // leaves out every parameter that has no value.
            return GetPageAsync<ComponentModel>(query, WithQuery(path, ("include_archived", query.IncludeArchived)),
                query.PageParameters, Root, cancellationToken);
        }

        /// <summary>
        /// The service lists price points by component id only, so a handle is first looked up;
        /// an unknown handle gives null. Naming neither lists the site's price points.
        /// </summary>
        public async Task<PagedResult<ComponentPricePointModel>> HandleAsync(ComponentGetAllPricePointsQuery query, CancellationToken cancellationToken = default)
        {
            var id = query.Id;
            if (!id.HasValue && query.Handle != null)
            {
                var component = await HandleAsync(new ComponentGetByHandleQuery { Handle = query.Handle }, cancellationToken);
                if (component == null)
                {
                    return null!;
                }

                id = component.Id;
            }

            // The two routes name the currency option differently: currency_prices=true for one
            // component and include=currency_prices for all of them. When IncludeCurrencyPrices is
            // false, neither is sent, because the value becomes null and is dropped.
            var path = id.HasValue
                ? WithQuery($"components/{id}/price_points.json", ("currency_prices", query.IncludeCurrencyPrices ? true : null))
                : WithQuery("components_price_points.json", ("include", query.IncludeCurrencyPrices ? "currency_prices" : null));
            // Both routes wrap their list in price_points rather than in the component root.
            return await GetPageAsync<ComponentPricePointModel>(query, path, query.PageParameters, "price_points",
                cancellationToken);
        }

        public Task<ComponentModel> HandleAsync(
            ComponentCommand<ComponentArchiveRequest> command,
            CancellationToken cancellationToken = default)
        {
            // Archiving is a DELETE with no body; the null root maps the answer to ComponentModel
            // as it comes, with no wrapper taken off.
            return SendAsync<ComponentModel>(HttpMethod.Delete, command.Request,
                $"product_families/{command.Identifier.ProductFamilyId}/components/{command.Identifier.Id}.json", null, null,
                cancellationToken);
        }
    }
}
