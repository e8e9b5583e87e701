/*
 * Pairs the component being targeted with the request to run on it, both fixed at construction.
 */
using Bratalor.Chargify.Domain.Component.Commands.Requests;

namespace Bratalor.Chargify.Domain.Component.Commands
{
    /// <summary>
    /// The constraint allows only IComponentRequest types, such as ComponentArchiveRequest.
    /// </summary>
    public class ComponentCommand<T>
        where T : IComponentRequest
    {
        public ComponentCommand(ComponentIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public ComponentIdentifier Identifier { get; }
        public T Request { get; }
    }
}
