/*
 * Looks up one product by its numeric id.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Product.Queries
{
    public class ProductGetByIdQuery
    {
        [Required]
        public long Id { get; set; }
    }
}
