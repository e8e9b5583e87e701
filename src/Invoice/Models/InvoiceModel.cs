/*
 * Holds one invoice as a property bag: parties and addresses, amounts, dates, status, and nested
 * credits, custom fields, discounts, line items, payments, refunds and taxes. The nested types
 * come from this namespace and the common models namespace, and no member has logic.
 */
using System;
using System.Collections.Generic;
using Bratalor.Chargify.Domain.Common.Models;

namespace Bratalor.Chargify.Domain.Invoice.Models
{
    public class InvoiceModel
    {
        public AddressModel BillingAddress { get; set; }

        public string CollectionMethod { get; set; }

        public string ConsolidationLevel { get; set; }

        public DateTime CreatedAt { get; set; }

        public decimal CreditAmount { get; set; }

        public IEnumerable<InvoiceCreditModel> Credits { get; set; }

        public string Currency { get; set; }

        public IEnumerable<InvoiceCustomFieldModel> CustomFields { get; set; }

        public CustomerSummaryModel Customer { get; set; }

        public long CustomerId { get; set; }

        public decimal DiscountAmount { get; set; }

        public IEnumerable<DiscountModel> Discounts { get; set; }

        /// <summary>
        /// DueAmount, PaidAmount, CreditAmount and RefundAmount are stored as received; nothing
        /// here recomputes them from Payments, Credits or Refunds.
        /// </summary>
        public decimal DueAmount { get; set; }

        /// <summary>
        /// Non-nullable, so when unset it holds DateTime.MinValue, while PaidDate is nullable and
        /// stays null.
        /// </summary>
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Nullable, so an invoice with no group primary subscription keeps null instead of 0.
        /// </summary>
        public long? GroupPrimarySubscriptionId { get; set; }

        public DateTime IssueDate { get; set; }

        public IEnumerable<LineItemModel> LineItems { get; set; }

        public string Memo { get; set; }

        public string Number { get; set; }

        public decimal PaidAmount { get; set; }

        public DateTime? PaidDate { get; set; }

        public string ParentInvoiceNumber { get; set; }

        public string ParentInvoiceUid { get; set; }

        public IEnumerable<InvoicePaymentModel> Payments { get; set; }

        public string ProductFamilyName { get; set; }

        public string ProductName { get; set; }

        public string PublicUrl { get; set; }

        public decimal RefundAmount { get; set; }

        public IEnumerable<InvoiceRefundModel> Refunds { get; set; }

        public SellerModel Seller { get; set; }

        public long SequenceNumber { get; set; }

        public AddressModel ShippingAddress { get; set; }

        public long SiteId { get; set; }

        public string Status { get; set; }

        public long SubscriptionId { get; set; }

        public decimal SubtotalAmount { get; set; }

        public decimal TaxAmount { get; set; }

        public IEnumerable<TaxModel> Taxes { get; set; }

        public decimal TotalAmount { get; set; }

        public string Uid { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
