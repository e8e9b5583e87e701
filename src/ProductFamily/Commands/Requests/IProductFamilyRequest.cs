namespace Bratalor.Chargify.Domain.ProductFamily.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a ProductFamilyCommand can carry.
    /// </summary>
    public interface IProductFamilyRequest
    {
    }
}
