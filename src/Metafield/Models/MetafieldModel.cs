/*
 * Describes a stored metafield by id, name, scope flags, input type, an optional Enum string list
 * and a DataCount, with Required on every field except Enum.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Metafield.Models
{
    public class MetafieldModel
    {
        [Required]
        public long Id { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public MetafieldScopeModel Scope { get; set; }
        [Required]
        public string InputType { get; set; }
        public IEnumerable<string> Enum { get; set; }
        [Required]
        public long DataCount { get; set; }
    }
}
