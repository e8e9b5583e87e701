namespace Bratalor.Chargify.Domain.Metadata.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a MetadataCommand can carry.
    /// </summary>
    public interface IMetadataRequest
    {
    }
}
