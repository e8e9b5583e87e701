/*
 * Reads the single site record through one GET on site.json, taking no id or filter from the
 * query.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Site.Models;
using Bratalor.Chargify.Domain.Site.Queries;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Site
{
    /// <summary>
    /// Reads the site through the billing service's REST API.
    /// </summary>
    public class SiteWebClient : ChargifyWebClient, ISiteWebClient
    {
        public SiteWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SiteModel> HandleAsync(SiteGetQuery query, CancellationToken cancellationToken = default)
        {
            // There is no paging: the site is one object, read under the site root name.
            return GetAsync<SiteModel>(query, "site.json", "site", cancellationToken);
        }
    }
}
