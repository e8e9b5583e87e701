/*
 * Describes a product family by a required id and name plus an optional handle and description;
 * ProductModel embeds this type.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.ProductFamily.Models
{
    public class ProductFamilyModel
    {
        [Required]
        public long Id { get; set; }
        [Required]
        public string Name { get; set; }
        public string Handle { get; set; }
        public string Description { get; set; }
    }
}
