/*
 * Looks up one product family by its required string handle.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.ProductFamily.Queries
{
    public class ProductFamilyGetByHandleQuery
    {
        [Required]
        public string Handle { get; set; }
    }
}
