/*
 * Preview of one allocation within a multi-allocation preview. It has the fields of
 * SubscriptionAllocateComponentResponse except CreatedAt, InitiateDunning and Payment, and here
 * Timestamp may be null.
 */
using System;

namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewAllocateComponentAllocationResponse
{
    public long ComponentId { get; set; }
    public long SubscriptionId { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// Compare it with Quantity for the previewed change; for example, 4 to 10 is an increase of 6.
    /// </summary>
    public decimal PreviousQuantity { get; set; }
    public string? Memo { get; set; }
    public DateTime? Timestamp { get; set; }
    public string? ProrationUpgradeScheme { get; set; }
    public string? ProrationDowngradeScheme { get; set; }
    public long PricePointId { get; set; }
    public long PreviousPricePointId { get; set; }
    public bool AccrueCharge { get; set; }
    public string? UpgradeCharge { get; set; }
    public string? DowngradeCredit { get; set; }
}
