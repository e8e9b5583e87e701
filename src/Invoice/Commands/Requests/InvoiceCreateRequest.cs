/*
 * Describes a new invoice for a subscription: line items, issue date, optional net terms, payment
 * instructions, memo and three addresses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Bratalor.Chargify.Domain.Common.Models;

namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceCreateRequest : IInvoiceRequest
    {
        [Required]
        public long SubscriptionId { get; set; }


        public IEnumerable<InvoiceLineItemCreateRequest> LineItems { get; set; }

        /// <summary>
        /// Non-nullable, so leaving it unset gives DateTime.MinValue rather than no date.
        /// </summary>
        public DateTime IssueDate { get; set; }

        /// <summary>
        /// Nullable, so absent net terms stay null instead of 0.
        /// </summary>
        public int? NetTerms { get; set; }

        public string PaymentInstructions { get; set; }

        public string Memo { get; set; }

        public AddressModel SellerAddress { get; set; }
        public AddressModel BillingAddress { get; set; }
        public AddressModel ShippingAddress { get; set; }
    }
}
