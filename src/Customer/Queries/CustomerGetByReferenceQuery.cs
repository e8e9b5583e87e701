/*
 * Looks up one customer by Reference, a required non-empty string.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Customer.Queries
{
    public class CustomerGetByReferenceQuery
    {
        [Required]
        public string Reference { get; set; }
    }
}
