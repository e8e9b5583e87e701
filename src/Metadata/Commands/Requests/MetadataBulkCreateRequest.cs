/*
 * Groups a sequence of metadata create requests into one metadata request object.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    public class MetadataBulkCreateRequest : IMetadataRequest, IAggregateRequest
    {
        public IEnumerable<MetadataCreateRequest> CreateRequests { get; set; }
    }
}
