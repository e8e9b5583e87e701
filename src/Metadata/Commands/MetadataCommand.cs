/*
 * Bundles a metadata identifier with one request into a command whose two values are fixed at
 * construction and can only be read afterwards.
 */
using Bratalor.Chargify.Domain.Metadata.Commands.Requests;

namespace Bratalor.Chargify.Domain.Metadata.Commands
{
    public class MetadataCommand<T> where T : IMetadataRequest
    {
        public MetadataCommand(MetadataIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public MetadataIdentifier Identifier { get; }
        public T Request { get; }
    }
}
