/*
 * Carries a short customer record: the numeric Chargify id plus name, organization and email text,
 * each null until assigned.
 */
namespace Bratalor.Chargify.Domain.Common.Models
{
    public class CustomerSummaryModel
    {
        public long ChargifyId { get; set; }
        public string FirstName { get; set; } = null!;
        public string LastName { get; set; } = null!;
        public string Organization { get; set; } = null!;
        public string Email { get; set; } = null!;
    }
}
