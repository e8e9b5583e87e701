using System.Threading;
using System.Threading.Tasks;
using ZettaVision.CloudCore.Domain;
using Bratalor.Chargify.Domain.Transaction.Models;
using Bratalor.Chargify.Domain.Transaction.Queries;

namespace Bratalor.Chargify.Domain.Transaction;

/// <summary>
/// Same overload-by-query pattern as the subscription client, with a single read operation.
/// </summary>
public interface ITransactionWebClient
{
    /// <summary>
    /// Reads all transactions with some specific criteria.
    /// </summary>
    /// <param name="query">The filter and paging.</param>
    /// <param name="cancellationToken">The request responsible to track execution tasks.</param>
    /// <returns>A paged response containing transactions.</returns>
    Task<PagedResult<TransactionModel>> HandleAsync(TransactionGetAllQuery query, CancellationToken cancellationToken = default);
}
