namespace Bratalor.Chargify.Domain.Component.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a ComponentCommand can carry.
    /// </summary>
    public interface IComponentRequest
    {
    }
}
