/*
 * Records one refund: the transaction and payment ids, an optional memo, original and applied
 * amounts, and the gateway's transaction id.
 */
namespace Bratalor.Chargify.Domain.Common.Models
{
    public class RefundModel
    {
        public long TransactionId { get; set; }
        public long PaymentId { get; set; }
        public string? Memo { get; set; }
        public decimal OriginalAmount { get; set; }
        public decimal AppliedAmount { get; set; }
        public string GatewayTransactionId { get; set; } = null!;
    }
}
