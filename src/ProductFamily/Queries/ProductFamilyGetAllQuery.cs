/*
 * Describes a paged product family listing with no other filters.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.ProductFamily.Queries
{
    public class ProductFamilyGetAllQuery
    {
        public PageParametersModel PageParameters { get; set; }
    }
}
