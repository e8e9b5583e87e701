/*
 * Names a metadata target by a resource type string, a resource id and an entry id, all settable
 * after construction.
 */
namespace Bratalor.Chargify.Domain.Metadata.Commands
{
    public class MetadataIdentifier
    {
        public MetadataIdentifier()
        {
        }

        public string ResourceType { get; set; }
        public long ResourceId { get; set; }
        public long Id { get; set; }
    }
}
