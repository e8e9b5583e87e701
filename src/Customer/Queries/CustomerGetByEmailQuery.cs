/*
 * Looks up one customer by Email, which must be non-empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Customer.Queries
{
    public class CustomerGetByEmailQuery
    {
        [Required]
        public string Email { get; set; }
    }
}
