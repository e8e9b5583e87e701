/*
 * Groups a sequence of single metadata change requests into one metadata request object.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    public class MetadataBulkChangeRequest : IMetadataRequest, IAggregateRequest
    {
        public IEnumerable<MetadataChangeRequest> ChangeRequests { get; set; }
    }
}
