/*
 * Snapshot of one subscription: its state, billing period dates, balances and revenue,
 * cancellation details, coupon usage, and the linked customer, product and credit card. Money is
 * held as integer cents alongside Currency, and nullable dates and flags are null whenever no
 * value was supplied.
 */
using System;
using Bratalor.Chargify.Domain.Customer.Models;
using Bratalor.Chargify.Domain.Product.Models;

namespace Bratalor.Chargify.Domain.Subscription.Models
{
    public class SubscriptionModel
    {
        public DateTime? ActivatedAt { get; set; }
        /// <summary>
        /// Cents, so 1999 means 19.99 in Currency; the other InCents fields use the same scale.
        /// </summary>
        public int BalanceInCents { get; set; }
        /// <summary>
        /// Nullable here, unlike SubscriptionCancelRequest, where it defaults to true.
        /// </summary>
        public bool? CancelAtEndOfPeriod { get; set; }
        public DateTime? CanceledAt { get; set; }
        public string? CancellationMessage { get; set; }
        public string? CancellationMethod { get; set; }
        public string? CouponCode { get; set; }
        public int? CouponUseCount { get; set; }
        public int? CouponUsesAllowed { get; set; }
        public DateTime CreatedAt { get; set; }
        public SubscriptionCreditCardModel? CreditCard { get; set; }
        public int CreditBalanceInCents { get; set; }
        public int PrepaymentBalanceInCents { get; set; }
        public int CurrentBillingAmountInCents { get; set; }
        public DateTime? CurrentPeriodEndsAt { get; set; }
        public DateTime? CurrentPeriodStartedAt { get; set; }
        public CustomerModel? Customer { get; set; }
        public string? Currency { get; set; }
        public DateTime? DelayedCancelAt { get; set; }
        public DateTime? ExpiresAt { get; set; }
        public long Id { get; set; }
        public int? NetTerms { get; set; }
        public DateTime? NextAssessmentAt { get; set; }
        public long? NextProductId { get; set; }
        public DateTime? OnHoldAt { get; set; }
        /// <summary>
        /// PaymentCollectionMethod, PaymentType, Product, SnapDay and State are declared non-null
        /// but start as null through default!, so code reading a partly filled model must not
        /// assume they are set.
        /// </summary>
        public string PaymentCollectionMethod { get; set; } = default!;
        public string PaymentType { get; set; } = default!;
        public string? PreviousState { get; set; }
        public ProductModel Product { get; set; } = default!;
        public int ProductPriceInCents { get; set; }
        public long ProductPricePointId { get; set; }
        public int ProductVersionNumber { get; set; }
        public string? ReasonCode { get; set; }
        public bool? ReceivesInvoiceEmails { get; set; }
        public string? ReferralCode { get; set; }
        public DateTime? ScheduledCancellationAt { get; set; }
        public long SignupPaymentId { get; set; }
        /// <summary>
        /// A string, unlike the integer cent-based revenue fields.
        /// </summary>
        public string? SignupRevenue { get; set; }
        public string SnapDay { get; set; } = default!;
        /// <summary>
        /// A plain string, so any value from the source is kept as is rather than checked against a
        /// fixed set.
        /// </summary>
        public string State { get; set; } = default!;
        public long? StoredCredentialTransactionId { get; set; }
        public int TotalRevenueInCents { get; set; }
        public DateTime? TrialEndedAt { get; set; }
        public DateTime? TrialStartedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
