/*
 * Reads credit notes through the shared base client: either one note by uid, or one page of notes
 * filtered by subscription. Line items, discounts, taxes, refunds and applications are each asked
 * for by a flag.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.CreditNote.Models;
using Bratalor.Chargify.Domain.CreditNote.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.CreditNote
{
    /// <summary>
    /// Reads credit notes through the billing service's REST API.
    /// </summary>
    public class CreditNoteWebClient : ChargifyWebClient, ICreditNoteWebClient
    {
        public CreditNoteWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<CreditNoteModel> HandleAsync(CreditNoteGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            // The answer is mapped as the service gives it, with no root taken off; a 404 gives
            // null.
            return GetAsync<CreditNoteModel>(query, $"credit_notes/{query.Uid}.json", null, cancellationToken);
        }

        public Task<PagedResult<CreditNoteModel>> HandleAsync(CreditNoteGetAllQuery query, CancellationToken cancellationToken = default)
        {
            var path = WithQuery("credit_notes.json", ("subscription_id", query.SubscriptionId), ("line_items", query.LineItems),
                ("discounts", query.Discounts), ("taxes", query.Taxes), ("refunds", query.Refunds),
                ("applications", query.Applications));
            // Lists come wrapped in credit_notes, and each flag left null is omitted from the
            // query.
            return GetPageAsync<CreditNoteModel>(query, path, query.PageParameters, "credit_notes", cancellationToken);
        }
    }
}
