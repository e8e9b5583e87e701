namespace Bratalor.Chargify.Domain.Metafield.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a MetafieldCommand can carry.
    /// </summary>
    public interface IMetafieldRequest
    {
    }
}
