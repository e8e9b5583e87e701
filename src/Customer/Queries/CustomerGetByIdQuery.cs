/*
 * Looks up one customer by numeric Id; an Id of 0 still passes [Required].
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Customer.Queries
{
    public class CustomerGetByIdQuery
    {
        [Required]
        public long Id { get; set; }
    }
}
