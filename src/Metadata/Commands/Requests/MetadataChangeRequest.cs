/*
 * Sets one metadata entry by name; a null, empty or whitespace Name fails validation, while Value
 * may be null.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    public class MetadataChangeRequest : IMetadataRequest, IAggregateRequest
    {
        [Required]
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
