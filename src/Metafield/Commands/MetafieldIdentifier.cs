/*
 * Names a metafield target by a string resource type and id; the empty constructor leaves both
 * null for later assignment.
 */
namespace Bratalor.Chargify.Domain.Metafield.Commands
{
    public class MetafieldIdentifier
    {
        public MetafieldIdentifier()
        {
        }

        public MetafieldIdentifier(string resourceType, string id)
        {
            ResourceType = resourceType;
            Id = id;
        }

        public string ResourceType { get; set; }
        public string Id { get; set; }
    }
}
