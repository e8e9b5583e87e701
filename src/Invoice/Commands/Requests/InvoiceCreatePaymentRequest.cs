/*
 * Wraps a payment Type and the nested payment; [Required] fails when either is null, and for Type
 * also when empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceCreatePaymentRequest : IInvoiceRequest
    {
        [Required]
        public string Type { get; set; }

        [Required]
        public InvoiceCreatePaymentPaymentRequest Payment { get; set; }
    }
}
