/*
 * Result of a component allocation: the new and previous quantity and price point, the proration
 * choices applied, and any payment record.
 */
using System;

namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionAllocateComponentResponse
{
    public long ComponentId { get; set; }
    public long SubscriptionId { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// Quantity minus PreviousQuantity gives the change; for example, 5 after 3 means 2 units were
    /// added.
    /// </summary>
    public decimal PreviousQuantity { get; set; }
    public string? Memo { get; set; }
    public DateTime Timestamp { get; set; }
    public string? ProrationUpgradeScheme { get; set; }
    public string? ProrationDowngradeScheme { get; set; }
    public long PricePointId { get; set; }
    public long PreviousPricePointId { get; set; }
    public bool AccrueCharge { get; set; }
    public string? UpgradeCharge { get; set; }
    public string? DowngradeCredit { get; set; }
    public DateTime CreatedAt { get; set; }
    public bool? InitiateDunning { get; set; }
    /// <summary>
    /// Nullable, so check it before reading payment details.
    /// </summary>
    public SubscriptionAllocateComponentPaymentResponse? Payment { get; set; }
}
