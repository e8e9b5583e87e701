/*
 * Looks up a component by Id within a product family; both [Required] longs pass validation even
 * at 0, since they can never be null.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Component.Queries
{
    public class ComponentGetByIdQuery
    {
        [Required]
        public long ProductFamilyId { get; set; }

        [Required]
        public long Id { get; set; }
    }
}
