/*
 * Describes a paged payment profile listing that has an optional customer id.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.PaymentProfile.Queries
{
    public class PaymentProfileGetAllQuery
    {
        public PageParametersModel PageParameters { get; set; }
        public long? CustomerId { get; set; }
    }
}
