/*
 * Describes a paged metafield listing for one required resource type, with an optional Name
 * string.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Metafield.Queries
{
    public class MetafieldGetAllQuery
    {
        public string Name { get; set; }
        [Required]
        public string ResourceType { get; set; }
        public PageParametersModel PageParameters { get; set; }
    }
}
