/*
 * Exposes a single query that returns the site model; the query is not paged.
 */
using Bratalor.Chargify.Domain.Site.Models;
using Bratalor.Chargify.Domain.Site.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Site
{
    public interface ISiteWebClient
    {
        Task<SiteModel> HandleAsync(SiteGetQuery query, CancellationToken cancellationToken = default);
    }
}
