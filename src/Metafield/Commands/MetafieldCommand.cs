/*
 * Bundles a metafield identifier with one request into a command whose two values are fixed at
 * construction and can only be read afterwards.
 */
using Bratalor.Chargify.Domain.Metafield.Commands.Requests;

namespace Bratalor.Chargify.Domain.Metafield.Commands
{
    public class MetafieldCommand<T> where T : IMetafieldRequest
    {
        public MetafieldCommand(MetafieldIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public MetafieldIdentifier Identifier { get; }
        public T Request { get; }
    }
}
