/*
 * Creates a metadata entry: Name must be non-empty to pass validation, while Value may be null or
 * empty.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    public class MetadataCreateRequest: IMetadataRequest
    {
        [Required]
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
