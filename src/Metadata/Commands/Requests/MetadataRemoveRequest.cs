/*
 * Removes the metadata entry given by Name, which [Required] demands be non-empty.
 */
using ZettaVision.CloudCore.Domain.Requests;
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    public class MetadataRemoveRequest : IMetadataRequest
    {
        [Required]
        public string Name { get; set; }
    }
}
