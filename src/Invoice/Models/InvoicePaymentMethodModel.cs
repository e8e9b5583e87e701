/*
 * Describes how an invoice payment was made: card fields such as brand, expiration and masked
 * number, plus type, kind, details and memo, all kept as strings.
 */
namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoicePaymentMethodModel
    {
        public string CardBrand { get; set; }

        public string CardExpiration { get; set; }

        public string LastFour { get; set; }

        public string MaskedCardNumber { get; set; }

        public string Type { get; set; }

        public string Kind { get; set; }

        public string Details { get; set; }

        public string Memo { get; set; }
    }
}
