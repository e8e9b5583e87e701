/*
 * Looks up one invoice by its string Uid, which must be non-empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Invoice.Queries
{
    public class InvoiceGetByIdQuery
    {
        [Required]
        public string Uid { get; set; }
    }
}
