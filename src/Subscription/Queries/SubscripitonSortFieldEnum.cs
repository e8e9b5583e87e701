/*
 * Enumerates six subscription ordering keys, from signup date to creation time.
 */
namespace Bratalor.Chargify.Domain.Subscription.Queries;

public enum SubscripitonSortFieldEnum
{
    SignupDate,
    PeriodStart,
    PeriodEnd,
    NextAssessment,
    UpdatedAt,
    CreatedAt
}
