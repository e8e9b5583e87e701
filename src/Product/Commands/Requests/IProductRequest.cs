namespace Bratalor.Chargify.Domain.Product.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a ProductCommand can carry.
    /// </summary>
    public interface IProductRequest
    {
    }
}
