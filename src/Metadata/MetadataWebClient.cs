/*
 * Reads and writes named metadata entries on customers or subscriptions by turning each query or
 * command into a path, a query string and a JSON body for the base client's GET and send helpers.
 * Every command goes to the path that Path builds from its identifier. The list query uses only
 * the resource type and narrows the results by ids and dates in the query string. Single create
 * and change calls get a list back and pick out the entry whose name matches the request, bulk
 * calls return the whole list, and removals return nothing.
 */
using System.Collections.Generic;
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Metadata.Commands;
using Bratalor.Chargify.Domain.Metadata.Commands.Requests;
using Bratalor.Chargify.Domain.Metadata.Models;
using Bratalor.Chargify.Domain.Metadata.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Metadata
{
    /// <summary>
    /// Metadata of customers or subscriptions through the billing service's REST API. Entries are
    /// keyed by name on the resource the identifier names (ResourceType and ResourceId).
    /// </summary>
    public class MetadataWebClient : ChargifyWebClient, IMetadataWebClient
    {
        public MetadataWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<PagedResult<MetadataModel>> HandleAsync(
            MetadataGetAllQuery query,
            CancellationToken cancellationToken = default)
        {
            // Each resource id becomes its own resource_ids[] pair, so ids 3 and 5 give two pairs
            // ahead of the three date pairs; the result is turned into an array for WithQuery.
            var parameters = Repeated("resource_ids[]", query.ResourceIds)
                .Append(("date_field", query.DateField))
                .Append(("start_datetime", query.StartDateTime))
                .Append(("end_datetime", query.EndDateTime))
                .ToArray();
            // The path holds no resource id, so which resources are listed rests only on the
            // resource_ids[] pairs.
            return GetPageAsync<MetadataModel>(query, WithQuery($"{query.ResourceType}/metadata.json", parameters),
                query.PageParameters, "metadata", cancellationToken);
        }

        public async Task<MetadataModel> HandleAsync(
            MetadataCommand<MetadataCreateRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The single entry is wrapped in a one-element array, so the body has the same
            // metadata list shape as a bulk create.
            var written = await SendAsync<List<MetadataModel>>(HttpMethod.Post, command.Request, Path(command.Identifier),
                new { metadata = new[] { command.Request } }, null, cancellationToken);
            // First throws InvalidOperationException if no returned entry has the request's name;
            // the names are compared by exact, case-sensitive string equality.
            return written.First(entry => entry.Name == command.Request.Name);
        }

        public async Task<IEnumerable<MetadataModel>> HandleAsync(
            MetadataCommand<MetadataBulkCreateRequest> command,
            CancellationToken cancellationToken = default)
        {
            return await SendAsync<List<MetadataModel>>(HttpMethod.Post, command.Request, Path(command.Identifier),
                new { metadata = command.Request.CreateRequests }, null, cancellationToken);
        }

        public async Task<MetadataModel> HandleAsync(
            MetadataCommand<MetadataChangeRequest> command,
            CancellationToken cancellationToken = default)
        {
            // Unlike create, the change is sent as a single object under metadata rather than as a
            // list.
            var written = await SendAsync<List<MetadataModel>>(HttpMethod.Put, command.Request, Path(command.Identifier),
                new { metadata = command.Request }, null, cancellationToken);
            return written.First(entry => entry.Name == command.Request.Name);
        }

        /// <summary>
        /// Sent as a POST: the service's PUT takes one entry, while its POST also updates the
        /// names that exist.
        /// </summary>
        public async Task<IEnumerable<MetadataModel>> HandleAsync(
            MetadataCommand<MetadataBulkChangeRequest> command,
            CancellationToken cancellationToken = default)
        {
            return await SendAsync<List<MetadataModel>>(HttpMethod.Post, command.Request, Path(command.Identifier),
                new { metadata = command.Request.ChangeRequests }, null, cancellationToken);
        }

        public Task HandleAsync(
            MetadataCommand<MetadataRemoveRequest> command,
            CancellationToken cancellationToken = default)
        {
            // Only the name is sent, as a query pair; there is no body.
            return SendAsync(HttpMethod.Delete, command.Request,
                WithQuery(Path(command.Identifier), ("name", command.Request.Name)), null, cancellationToken);
        }

        public Task HandleAsync(
            MetadataCommand<MetadataBulkRemoveRequest> command,
            CancellationToken cancellationToken = default)
        {
            // Each name becomes a separate names[] pair, so removing two names sends two pairs in
            // one DELETE.
            return SendAsync(HttpMethod.Delete, command.Request,
                WithQuery(Path(command.Identifier), Repeated("names[]", command.Request.Names)), null, cancellationToken);
        }

        private static string Path(MetadataIdentifier identifier)
        {
            // A ResourceType that renders as subscriptions, with ResourceId 7, gives
            // subscriptions/7/metadata.json; the type is written as its string form, unchanged.
            return $"{identifier.ResourceType}/{identifier.ResourceId}/metadata.json";
        }
    }
}
