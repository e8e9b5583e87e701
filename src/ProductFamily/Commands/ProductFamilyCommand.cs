/*
 * Bundles a product family identifier with one request whose type must implement
 * IProductFamilyRequest; both values are set once in the constructor and are only read afterwards.
 */
using Bratalor.Chargify.Domain.ProductFamily.Commands.Requests;

namespace Bratalor.Chargify.Domain.ProductFamily.Commands
{
    public class ProductFamilyCommand<T> where T : IProductFamilyRequest
    {
        public ProductFamilyCommand(ProductFamilyIdentifier identifier, T request)
        {
            Identifier = identifier;
            Request = request;
        }

        public ProductFamilyIdentifier Identifier { get; }
        public T Request { get; }
    }
}
