/*
 * Describes a paged metadata listing for one required resource type. The listing can be narrowed
 * by resource ids and by a start and end time on a chosen date field.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Models;
using Bratalor.Chargify.Domain.Common.Models;

namespace Bratalor.Chargify.Domain.Metadata.Queries
{
    public class MetadataGetAllQuery
    {
        [Required]
        public string ResourceType { get; set; }
        public PageParametersModel PageParameters { get; set; }
        public IEnumerable<long> ResourceIds { get; set; }
        public DateFieldEnum? DateField { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
    }
}
