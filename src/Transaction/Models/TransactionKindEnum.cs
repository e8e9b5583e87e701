/*
 * Enumerates five transaction kinds: charge, credit, adjustment, payment and refund.
 */
namespace Bratalor.Chargify.Domain.Transaction.Models;

public enum TransactionKindEnum
{
    Charge,
    Credit,
    Adjustment,
    Payment,
    Refund
}
