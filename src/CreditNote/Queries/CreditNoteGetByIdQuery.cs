/*
 * Looks up one credit note by its string Uid, which must be non-empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.CreditNote.Queries
{
    public class CreditNoteGetByIdQuery
    {
        [Required]
        public string Uid { get; set; }
    }
}
