/*
 * Filters for listing components: an optional family id, an archived flag and paging; null leaves
 * a filter unset.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Component.Queries
{
    public class ComponentGetAllQuery
    {
        public long? ComponentFamilyId { get; set; }

        public bool? IncludeArchived { get; set; }

        public PageParametersModel PageParameters { get; set; }
    }
}
