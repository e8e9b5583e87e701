/*
 * Names nine subscription timestamp fields, from period bounds to trial and update dates.
 */
namespace Bratalor.Chargify.Domain.Subscription.Models;

public enum SubscriptionDateFieldEnum
{
    CurrentPeriodEndsAt,
    CurrentPeriodStartsAt,
    CreatedAt,
    ActivatedAt,
    CanceledAt,
    ExpiresAt,
    TrialStartedAt,
    TrialEndedAt,
    UpdatedAt
}
