/*
 * Looks up one product family by its numeric id.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.ProductFamily.Queries
{
    public class ProductFamilyGetByIdQuery
    {
        [Required]
        public long Id { get; set; }
    }
}
