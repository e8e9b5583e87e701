/*
 * Bundles a product identifier with one request into a command whose two values are fixed at
 * construction and can only be read afterwards.
 */
using Bratalor.Chargify.Domain.Product.Commands.Requests;

namespace Bratalor.Chargify.Domain.Product.Commands
{
    public class ProductCommand<T> where T : IProductRequest
    {
        public ProductCommand(ProductIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public ProductIdentifier Identifier { get; }
        public T Request { get; }
    }
}
