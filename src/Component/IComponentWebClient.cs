/*
 * Declares the client operations for components, with one HandleAsync overload for each query or
 * command type, so the argument's type picks the operation. Lookups by id or by handle return a
 * single component. Listing calls return a page of components or of price points. An archive
 * command returns the component model. Each call can be cancelled through its token, which
 * defaults to none.
 */
using Bratalor.Chargify.Domain.Component.Commands;
using Bratalor.Chargify.Domain.Component.Commands.Requests;
using Bratalor.Chargify.Domain.Component.Models;
using Bratalor.Chargify.Domain.Component.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Component
{
    public interface IComponentWebClient
    {
        Task<ComponentModel> HandleAsync(ComponentGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<ComponentModel> HandleAsync(ComponentGetByHandleQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<ComponentModel>> HandleAsync(ComponentGetAllQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<ComponentPricePointModel>> HandleAsync(ComponentGetAllPricePointsQuery query, CancellationToken cancellationToken = default);
        /// <summary>
        /// The identifier inside the command selects the component, and the request itself adds no
        /// fields.
        /// </summary>
        Task<ComponentModel> HandleAsync(
            ComponentCommand<ComponentArchiveRequest> command,
            CancellationToken cancellationToken = default);
    }
}
