/*
 * Looks up one payment profile by its numeric id.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.PaymentProfile.Queries
{
    public class PaymentProfileGetByIdQuery
    {
        [Required]
        public long Id { get; set; }
    }
}
