/*
 * Reads, creates, changes and removes metafield definitions, which are addressed by resource type
 * and name rather than by a numeric id. Every path is therefore {ResourceType}/metafields.json,
 * and the name travels either in the query string or in the body. The reads pass the metafields
 * root name to the base client, while the commands pass null.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Metafield.Commands;
using Bratalor.Chargify.Domain.Metafield.Commands.Requests;
using Bratalor.Chargify.Domain.Metafield.Models;
using Bratalor.Chargify.Domain.Metafield.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Metafield
{
    /// <summary>
    /// Metafield definitions of customers or subscriptions through the billing service's REST API,
    /// addressed by name within the identifier's ResourceType.
    /// </summary>
    public class MetafieldWebClient : ChargifyWebClient, IMetafieldWebClient
    {
        /// <summary>
        /// This is the root name for both reads; the commands do not use it.
        /// </summary>
        private const string Root = "metafields";

        public MetafieldWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public async Task<MetafieldModel> HandleAsync(MetafieldGetByNameQuery query, CancellationToken cancellationToken = default)
        {
            var found = await GetAsync<List<MetafieldModel>>(query,
                WithQuery($"{query.ResourceType}/metafields.json", ("name", query.Name)), Root, cancellationToken);
            // The service's name filter is checked again here by exact match. A null list or no
            // match yields null, which the ! lets through the non-nullable return type.
            return found?.FirstOrDefault(metafield => metafield.Name == query.Name)!;
        }

        public Task<PagedResult<MetafieldModel>> HandleAsync(MetafieldGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // Query.Name is the only filter sent besides the page parameters.
            return GetPageAsync<MetafieldModel>(query, WithQuery($"{query.ResourceType}/metafields.json", ("name", query.Name)),
                query.PageParameters, Root, cancellationToken);
        }

        public async Task<MetafieldModel> HandleAsync(
            MetafieldCommand<MetafieldCreateRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The single request goes under the plural metafields key, and the created entry is
            // then picked from the returned list by name; First throws if no entry matches.
            var written = await SendAsync<List<MetafieldModel>>(HttpMethod.Post, command.Request,
                $"{command.Identifier.ResourceType}/metafields.json", new { metafields = command.Request }, null, cancellationToken);
            return written.First(metafield => metafield.Name == command.Request.Name);
        }

        public async Task<MetafieldModel> HandleAsync(
            MetafieldCommand<MetafieldChangeRequest> command,
            CancellationToken cancellationToken = default)
        {
            // No name is in the path, so the request's own Name is the only thing that ties this
            // PUT to one metafield, and it is also how the result is picked from the list.
            var written = await SendAsync<List<MetafieldModel>>(HttpMethod.Put, command.Request,
                $"{command.Identifier.ResourceType}/metafields.json", new { metafields = command.Request }, null, cancellationToken);
            return written.First(metafield => metafield.Name == command.Request.Name);
        }

        public Task HandleAsync(
            MetafieldCommand<MetafieldRemoveRequest> command,
            CancellationToken cancellationToken = default)
        {
            return SendAsync(HttpMethod.Delete, command.Request,
                WithQuery($"{command.Identifier.ResourceType}/metafields.json", ("name", command.Request.Name)), null,
                cancellationToken);
        }
    }
}
