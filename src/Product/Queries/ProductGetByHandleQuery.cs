/*
 * Looks up one product by its required string handle.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Product.Queries
{
    public class ProductGetByHandleQuery
    {
        [Required]
        public string Handle { get; set; }
    }
}
