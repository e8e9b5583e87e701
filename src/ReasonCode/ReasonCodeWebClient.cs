/*
 * Lists reason codes a page at a time through one paged GET on reason_codes.json, with no filters
 * besides the query's page parameters.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.ReasonCode.Models;
using Bratalor.Chargify.Domain.ReasonCode.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.ReasonCode
{
    /// <summary>
    /// Lists reason codes through the billing service's REST API.
    /// </summary>
    public class ReasonCodeWebClient : ChargifyWebClient, IReasonCodeWebClient
    {
        public ReasonCodeWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<PagedResult<ReasonCodeModel>> HandleAsync(ReasonCodeGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // Each listed item is read under the singular reason_code root name.
            return GetPageAsync<ReasonCodeModel>(query, "reason_codes.json", query.PageParameters, "reason_code", cancellationToken);
        }
    }
}
