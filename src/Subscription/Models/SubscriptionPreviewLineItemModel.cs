namespace Bratalor.Chargify.Domain.Subscription.Models;

/// <summary>
/// One line of a subscription preview manifest.
/// </summary>
public class SubscriptionPreviewLineItemModel
{
    /// <summary>
    /// Type of this line item.
    /// 
    /// - `charge` - The line item contains charge information
    /// - `credit` - The line item contains credit information
    /// - `payment` - The line item is a payment
    /// </summary>
    public string TransactionType { get; set; } = default!;
    /// <summary>
    /// Amounts are whole cents; discount and taxable amounts are reported separately.
    /// </summary>
    public string Kind { get; set; } = default!;
    public int AmountInCents { get; set; }
    public string Memo { get; set; } = default!;
    public int DiscountAmountInCents { get; set; }
    public int TaxableAmountInCents { get; set; }
    public long ProductId { get; set; }
    public string ProductHandle { get; set; } = default!;
    public string ProductName { get; set; } = default!;
    /// <summary>
    /// Component fields are null on lines for the product itself.
    /// </summary>
    public long? ComponentId { get; set; }
    public string? ComponentHandle { get; set; }
    public string? ComponentName { get; set; }
}
