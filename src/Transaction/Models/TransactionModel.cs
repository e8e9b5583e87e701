/*
 * One billing transaction of a subscription: its kind, success, amount and balances, the gateway
 * details, the related payment, product, component, tax or statement IDs, and card fields.
 */
using System;

namespace Bratalor.Chargify.Domain.Transaction.Models
{
    public class TransactionModel
    {
        public long Id { get; set; }
        public long SubscriptionId { get; set; }
        public string Type { get; set; } = default!;
        public string Kind { get; set; } = default!;
        public string TransactionType { get; set; } = default!;
        public bool Success { get; set; }
        /// <summary>
        /// Amounts and balances are integer cents, so 1999 stands for 19.99 in Currency.
        /// </summary>
        public int AmountInCents { get; set; }
        public string Memo { get; set; } = default!;
        public DateTime CreatedAt { get; set; }
        public int StartingBalanceInCents { get; set; }
        public int EndingBalanceInCents { get; set; }
        public string GatewayUsed { get; set; } = default!;
        public string GatewayTransactionId { get; set; } = default!;
        public string GatewayResponseCode { get; set; } = default!;
        /// <summary>
        /// These link IDs are nullable, so check each one before use.
        /// </summary>
        public long? GatewayOrderId { get; set; }
        public long? PaymentId { get; set; }
        public long? ProductId { get; set; }
        public long? TaxId { get; set; }
        public long? ComponentId { get; set; }
        public long? StatementId { get; set; }
        public long CustomerId { get; set; }
        public string ItemName { get; set; } = default!;
        /// <summary>
        /// The period bounds are kept as raw strings, not DateTime.
        /// </summary>
        public string PeriodRangeStart { get; set; } = default!;
        public string PeriodRangeEnd { get; set; } = default!;
        public string Currency { get; set; } = default!;
        /// <summary>
        /// Decimal, which keeps the rate's precision.
        /// </summary>
        public decimal ExchangeRate { get; set; }
        public string ComponentHandle { get; set; } = default!;
        public int ComponentPricePointId { get; set; }
        public string ComponentPricePointHandle { get; set; } = default!;
        public int SiteGatewaySettingId { get; set; }
        public string GatewayHandle { get; set; } = default!;
        public long? ParentId { get; set; }
        /// <summary>
        /// The non-null strings in this model start as null through default! until populated.
        /// </summary>
        public string Role { get; set; } = default!;
        public string CardNumber { get; set; } = default!;
        public string CardExpiration { get; set; } = default!;
        public string CardType { get; set; } = default!;
        public int RefundedAmountInCents { get; set; }
        public DateTime? ReceivedOn { get; set; }
    }
}
