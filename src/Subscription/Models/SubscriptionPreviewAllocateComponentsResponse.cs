/*
 * Totals from previewing several allocations at once, in integer cents, plus the line items behind
 * them and the echoed allocations.
 */
using System;
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewAllocateComponentsResponse
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string? PeriodType { get; set; }
    public int TotalInCents { get; set; }
    public int TotalDiscountInCents { get; set; }
    public int TotalTaxInCents { get; set; }
    public int SubtotalInCents { get; set; }
    public int ExistingBalanceInCents { get; set; }
    public bool AccrueCharge { get; set; }
    /// <summary>
    /// Both lists are nullable, so check for null before enumerating.
    /// </summary>
    public IEnumerable<SubscriptionPreviewAllocateComponentLineItemResponse>? LineItems { get; set; }
    public IEnumerable<SubscriptionPreviewAllocateComponentAllocationResponse>? Allocations { get; set; }
}
