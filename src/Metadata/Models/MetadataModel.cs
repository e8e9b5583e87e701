/*
 * Holds one metadata entry's name and value; only Name is required, and the ids and DeletedAt are
 * nullable, so they may be absent.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Metadata.Models
{
    public class MetadataModel
    {
        public long? ResourceId { get; set; }
        public long? Id { get; set; }
        public string Value { get; set; }

        [Required]
        public string Name { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
