/*
 * One line in an allocation preview, with amounts in integer cents; the component fields are
 * nullable.
 */
namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewAllocateComponentLineItemResponse
{
    public string? Direction { get; set; }
    public string? TransactionType { get; set; }
    public string? Kind { get; set; }
    public int AmountInCents { get; set; }
    public int TaxableAmountInCents { get; set; }
    public int DiscountAmountInCents { get; set; }
    public string? Memo { get; set; }
    public long? ComponentId { get; set; }
    public string? ComponentHandle { get; set; }
}
