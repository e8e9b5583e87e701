/*
 * Declares the client operations for metadata, with each overload chosen by its argument type.
 * Listing returns a page. A single create or change returns one model, while the bulk forms return
 * a sequence of models. Single and bulk removes return no data. Every method takes an optional
 * cancellation token.
 */
using System.Collections.Generic;
using Bratalor.Chargify.Domain.Metadata.Commands;
using Bratalor.Chargify.Domain.Metadata.Commands.Requests;
using Bratalor.Chargify.Domain.Metadata.Models;
using Bratalor.Chargify.Domain.Metadata.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Metadata
{
    public interface IMetadataWebClient
    {
        Task<PagedResult<MetadataModel>> HandleAsync(
            MetadataGetAllQuery query,
            CancellationToken cancellationToken = default);

        Task<MetadataModel> HandleAsync(
            MetadataCommand<MetadataCreateRequest> command,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// The bulk create returns a plain sequence, not a PagedResult, unlike the listing query
        /// above.
        /// </summary>
        Task<IEnumerable<MetadataModel>> HandleAsync(
            MetadataCommand<MetadataBulkCreateRequest> command,
            CancellationToken cancellationToken = default);

        Task<MetadataModel> HandleAsync(
            MetadataCommand<MetadataChangeRequest> command,
            CancellationToken cancellationToken = default);

        Task<IEnumerable<MetadataModel>> HandleAsync(
            MetadataCommand<MetadataBulkChangeRequest> command,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Both remove forms complete with no result, so callers get back no model describing what
        /// was removed.
        /// </summary>
        Task HandleAsync(
            MetadataCommand<MetadataRemoveRequest> command,
            CancellationToken cancellationToken = default);

        Task HandleAsync(
            MetadataCommand<MetadataBulkRemoveRequest> command,
            CancellationToken cancellationToken = default);
    }
}
