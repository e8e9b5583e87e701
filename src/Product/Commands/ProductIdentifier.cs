/*
 * Identifies a product by its numeric id; the empty constructor leaves Id at zero.
 */
namespace Bratalor.Chargify.Domain.Product.Commands
{
    public class ProductIdentifier
    {
        public ProductIdentifier()
        {
        }

        public ProductIdentifier(long id)
        {
            Id = id;
        }

        public long Id { get; set; }
    }
}
