/*
 * Identifies a product family by its numeric id; the empty constructor leaves Id at zero.
 */
namespace Bratalor.Chargify.Domain.ProductFamily.Commands
{
    public class ProductFamilyIdentifier
    {
        public ProductFamilyIdentifier()
        {
        }

        public ProductFamilyIdentifier(long id)
        {
            Id = id;
        }

        public long Id { get; set; }
    }
}
