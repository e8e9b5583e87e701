/*
 * Looks up one metafield by name within a resource type, and both strings are required.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Metafield.Queries
{
    public class MetafieldGetByNameQuery
    {
        [Required]
        public string Name { get; set; }
        [Required]
        public string ResourceType { get; set; }
    }
}
