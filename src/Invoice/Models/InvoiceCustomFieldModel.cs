/*
 * A named custom value on an invoice, with its owner's id and owner type string.
 */
namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoiceCustomFieldModel
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public long OwnerId { get; set; }

        public string OwnerType { get; set; }
    }
}
