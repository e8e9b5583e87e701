/*
 * Describes a paged reason code listing with no other filters.
 */
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.ReasonCode.Queries
{
    public class ReasonCodeGetAllQuery
    {
        public PageParametersModel PageParameters { get; set; }
    }
}
