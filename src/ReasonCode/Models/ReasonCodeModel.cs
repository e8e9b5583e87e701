/*
 * Describes a reason code with required code and description strings, plus a numeric position, an
 * id, and creation and update times.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.ReasonCode.Models
{
    public class ReasonCodeModel
    {
        [Required]
        public string Code { get; set; }
        [Required]
        public string Description { get; set; }
        public long Position { get; set; }
        public long Id { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
