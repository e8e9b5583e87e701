/*
 * Identifies a transaction by numeric ID; the parameterless constructor leaves Id at 0.
 */
namespace Bratalor.Chargify.Domain.Transaction.Commands;

public class TransactionIdentifier
{
    public TransactionIdentifier()
    {
    }

    public TransactionIdentifier(long id)
    {
        Id = id;
    }

    public long Id { get; set; }
}
