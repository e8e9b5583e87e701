/*
 * An archive request that carries no data; the component it acts on comes from the
 * ComponentCommand that wraps it.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Component.Commands.Requests
{
    public class ComponentArchiveRequest : IComponentRequest, IAggregateRequest
    {
        public ComponentArchiveRequest()
        {
        }
    }
}
