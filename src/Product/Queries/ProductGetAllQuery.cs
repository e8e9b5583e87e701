/*
 * Describes a paged product listing for one required product family id, with IncludeArchived left
 * null when it is not given.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Product.Queries
{
    public class ProductGetAllQuery
    {
        [Required]
        public long ProductFamilyId { get; set; }
        public bool? IncludeArchived { get; set; }
        public PageParametersModel PageParameters { get; set; }
    }
}
