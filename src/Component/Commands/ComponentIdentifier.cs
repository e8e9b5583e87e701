/*
 * Locates a component by its product family id and its own id.
 */
namespace Bratalor.Chargify.Domain.Component.Commands
{
    public class ComponentIdentifier
    {
        /// <summary>
        /// This constructor leaves both ids at zero, so set them before use.
        /// </summary>
        public ComponentIdentifier()
        {
        }

        public ComponentIdentifier(long productFamilyId, long id)
        {
            ProductFamilyId = productFamilyId;
            Id = id;
        }

        public long ProductFamilyId { get; set; }
        public long Id { get; set; }
    }
}
