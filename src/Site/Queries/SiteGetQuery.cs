/*
 * A query with no fields; its empty constructor sets nothing.
 */
namespace Bratalor.Chargify.Domain.Site.Queries
{
    public class SiteGetQuery
    {
        public SiteGetQuery()
        {
        }
    }
}
