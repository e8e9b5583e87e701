/*
 * Payment record returned with a component allocation; AmountInCents may be null.
 */
namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionAllocateComponentPaymentResponse
{
    public long Id { get; set; }
    public int? AmountInCents { get; set; }
    public bool Success { get; set; }
    public string? Memo { get; set; }
}
