/*
 * One line of a renewal preview, with amounts in integer cents; product and component fields are
 * all nullable here, unlike SubscriptionPreviewLineItemModel, where the product fields are
 * non-null.
 */
namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewRenewalLineItemResponse
{
    public string TransactionType { get; set; } = default!;
    public string Kind { get; set; } = default!;
    public int AmountInCents { get; set; }
    public string Memo { get; set; } = default!;
    public int DiscountAmountInCents { get; set; }
    public int TaxableAmountInCents { get; set; }
    public long? ProductId { get; set; }
    public string? ProductHandle { get; set; }
    public string? ProductName { get; set; }
    public long? ComponentId { get; set; }
    public string? ComponentHandle { get; set; }
    public string? ComponentName { get; set; }
}
