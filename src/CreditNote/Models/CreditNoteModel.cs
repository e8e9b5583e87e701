/*
 * Holds one credit note as a property bag: amounts, parties, addresses, and nested applications,
 * discounts, line items, refunds and taxes. The shared address, customer, seller, discount, line
 * item and tax models come from the common models namespace.
 */
using System;
using System.Collections.Generic;
using Bratalor.Chargify.Domain.Common.Models;

namespace Bratalor.Chargify.Domain.CreditNote.Models
{
    public class CreditNoteModel
    {
        public List<CreditNoteApplicationModel> Applications { get; set; }

        public decimal AppliedAmount { get; set; }

        /// <summary>
        /// AppliedDate is kept as text, unlike IssueDate, so no date parsing happens at this level.
        /// </summary>
        public string AppliedDate { get; set; }

        public AddressModel BillingAddress { get; set; }

        public string Currency { get; set; }

        public CustomerSummaryModel Customer { get; set; }

        public long CustomerId { get; set; }

        public decimal DiscountAmount { get; set; }

        public List<DiscountModel> Discounts { get; set; }

        public DateTime IssueDate { get; set; }

        public IEnumerable<LineItemModel> LineItems { get; set; }

        public string Memo { get; set; }

        public string Number { get; set; }

        public List<RefundModel> Refunds { get; set; }

        /// <summary>
        /// RemainingAmount and AppliedAmount are stored values; nothing here computes one from the
        /// other or from TotalAmount.
        /// </summary>
        public decimal RemainingAmount { get; set; }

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
    }
}
