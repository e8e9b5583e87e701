/*
 * Renewal preview totals in integer cents for the charge at NextAssessmentAt, with the line items
 * behind them.
 */
using System;
using System.Collections.Generic;

namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewRenewalResponse
{
    public DateTime NextAssessmentAt { get; set; }
    public int SubtotalInCents { get; set; }
    public int TotalTaxInCents { get; set; }
    public int TotalDiscountInCents { get; set; }
    public int TotalInCents { get; set; }
    public int ExistingBalanceInCents { get; set; }
    public int TotalAmountDueInCents { get; set; }
    public bool UncalculatedTaxes { get; set; }
    /// <summary>
    /// Nullable, so check it before enumerating.
    /// </summary>
    public IEnumerable<SubscriptionPreviewRenewalLineItemResponse>? LineItems { get; set; }
}
