/*
 * Lists metadata names for one bulk request; under Required a null list fails validation, but an
 * empty list passes.
 */
using System.ComponentModel.DataAnnotations;
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    public class MetadataBulkRemoveRequest : IMetadataRequest, IAggregateRequest
    {
        [Required]
        public IEnumerable<string> Names { get; set; }
    }
}
