/*
 * Declares the client lookups for credit notes: one credit note by id, or a paged list. The query
 * type picks the overload.
 */
using Bratalor.Chargify.Domain.CreditNote.Models;
using Bratalor.Chargify.Domain.CreditNote.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.CreditNote
{
    public interface ICreditNoteWebClient
    {
        Task<CreditNoteModel> HandleAsync(CreditNoteGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<CreditNoteModel>> HandleAsync(CreditNoteGetAllQuery query, CancellationToken cancellationToken = default);
    }
}
