/*
 * Exposes a single operation, a paged listing of reason codes; no single-item lookup or command is
 * declared.
 */
using Bratalor.Chargify.Domain.ReasonCode.Models;
using Bratalor.Chargify.Domain.ReasonCode.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.ReasonCode
{
    public interface IReasonCodeWebClient
    {
        Task<PagedResult<ReasonCodeModel>> HandleAsync(ReasonCodeGetAllQuery query, CancellationToken cancellationToken = default);
    }
}
