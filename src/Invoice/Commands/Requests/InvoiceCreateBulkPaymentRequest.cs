/*
 * Carries a payment against a subscription: amount, memo, and payment method name and details.
 * SubscriptionId is a required string here, and Amount is a plain decimal, so an unset amount is
 * 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceCreateBulkPaymentRequest : IInvoiceRequest
    {
        [Required]
        public string SubscriptionId { get; set; }

        public decimal Amount { get; set; }

        public string Memo { get; set; }

        public string PaymentMethodName { get; set; }
        
        public string PaymentMethodDetails { get; set; }
    }
}
