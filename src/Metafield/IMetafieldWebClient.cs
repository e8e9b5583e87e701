/*
 * Declares the client operations for metafields: a lookup by name, a paged listing, and create,
 * change and remove commands. Create and change return the resulting model. Remove returns no
 * data. The argument type selects the overload.
 */
using Bratalor.Chargify.Domain.Metafield.Commands;
using Bratalor.Chargify.Domain.Metafield.Commands.Requests;
using Bratalor.Chargify.Domain.Metafield.Models;
using Bratalor.Chargify.Domain.Metafield.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Metafield
{
    public interface IMetafieldWebClient
    {
        /// <summary>
        /// Metafields are looked up by name, not by a numeric id.
        /// </summary>
        Task<MetafieldModel> HandleAsync(MetafieldGetByNameQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<MetafieldModel>> HandleAsync(MetafieldGetAllQuery query, CancellationToken cancellationToken = default);
        Task<MetafieldModel> HandleAsync(
            MetafieldCommand<MetafieldCreateRequest> command,
            CancellationToken cancellationToken = default);
        Task<MetafieldModel> HandleAsync(
            MetafieldCommand<MetafieldChangeRequest> command,
            CancellationToken cancellationToken = default);
        Task HandleAsync(
            MetafieldCommand<MetafieldRemoveRequest> command,
            CancellationToken cancellationToken = default);
    }
}
