/*
 * Identifies an invoice by a string Id, unlike the numeric customer and coupon ids; it stays null
 * until set.
 */
namespace Bratalor.Chargify.Domain.Invoice.Commands
{
    public class InvoiceIdentifier
    {
        public InvoiceIdentifier()
        {
        }

        public InvoiceIdentifier(string id)
        {
            Id = id;
        }

        public string Id { get; set; }
    }
}
