// Stand-in for ZettaVision CloudCore's IAggregateRequest (no registry serves that package): an empty marker.
namespace ZettaVision.CloudCore.Domain.Requests
{
    public interface IAggregateRequest
    {
    }
}
