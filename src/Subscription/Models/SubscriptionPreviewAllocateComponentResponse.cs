/*
 * Totals from previewing a single component allocation, in integer cents, with the billing period
 * they cover; it carries no line items or per-allocation details.
 */
using System;

namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewAllocateComponentResponse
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
}
