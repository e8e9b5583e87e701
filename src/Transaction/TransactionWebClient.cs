/*
 * Lists the billing service's transactions. The query's kind and date range become parameters on a
 * transactions.json path. The inherited paging helper then fetches that path, using the query's
 * page parameters and the element name "transaction".
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZettaVision.CloudCore.Domain;
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Transaction.Models;
using Bratalor.Chargify.Domain.Transaction.Queries;

namespace Bratalor.Chargify.Domain.Transaction;

/// <summary>
/// Lists transactions through the billing service's REST API.
/// </summary>
public class TransactionWebClient : ChargifyWebClient, ITransactionWebClient
{
    public TransactionWebClient(HttpClient httpClient) : base(httpClient)
    {
    }

    public Task<PagedResult<TransactionModel>> HandleAsync(TransactionGetAllQuery query, CancellationToken cancellationToken = default)
    {
        // Both dates pass through the base class's DateOnly before they are set as since_date and
        // until_date, while the kind goes in under the kinds[] key.
        var path = WithQuery("transactions.json", ("kinds[]", query.Kind), ("since_date", DateOnly(query.SinceDate)),
            ("until_date", DateOnly(query.UntilDate)));
        return GetPageAsync<TransactionModel>(query, path, query.PageParameters, "transaction", cancellationToken);
    }
}
