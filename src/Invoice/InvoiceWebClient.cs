/*
 * Maps invoice reads and commands onto the billing service's routes through the shared base
 * client, naming each invoice by its uid. Creating an invoice and recording a bulk payment build
 * their own snake_case bodies from the request; the other commands send the request as it is, send
 * it wrapped, or send nothing. When the service's answer is not an invoice, as for a delivery, a
 * customer information preview or a bulk payment, a second call reads the invoice so the command
 * still returns an InvoiceModel. Most single-invoice answers are read with no root, a created
 * invoice comes under "invoice", and lists come under "invoices" or "events".
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Common.Models;
using Bratalor.Chargify.Domain.Invoice.Commands;
using Bratalor.Chargify.Domain.Invoice.Commands.Requests;
using Bratalor.Chargify.Domain.Invoice.Models;
using Bratalor.Chargify.Domain.Invoice.Queries;
using Newtonsoft.Json.Linq;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Invoice
{
    /// <summary>
    /// Invoices through the billing service's REST API; an invoice is named by its uid.
    /// </summary>
    public class InvoiceWebClient : ChargifyWebClient, IInvoiceWebClient
    {
        public InvoiceWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<InvoiceModel> HandleAsync(InvoiceGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            // The uid goes into the path, and the answer is mapped as it comes; a 404 gives null.
            return GetAsync<InvoiceModel>(query, $"invoices/{query.Uid}.json", null, cancellationToken);
        }

        public Task<PagedResult<InvoiceModel>> HandleAsync(InvoiceGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // StartDate and EndDate are sent date-only, while StartDateTime and EndDateTime keep
            // their time and offset. Every null value drops its parameter, so an empty query asks
            // for page 1 of 20 with no filter.
            var path = WithQuery("invoices.json", ("start_date", DateOnly(query.StartDate)), ("end_date", DateOnly(query.EndDate)),
                ("start_datetime", query.StartDateTime), ("end_datetime", query.EndDateTime), ("date_field", query.DateField),
                ("status", query.Status), ("subscription_id", query.SubscriptionId),
                ("subscription_group_uid", query.SubscriptionGroupUid), ("direction", query.Sort), ("line_items", query.LineItems),
                ("discounts", query.Discounts), ("taxes", query.Taxes), ("credits", query.Credits), ("payments", query.Payments),
                ("refunds", query.Refunds), ("custom_fields", query.CustomFields));
            return GetPageAsync<InvoiceModel>(query, path, query.PageParameters, "invoices", cancellationToken);
        }

        public Task<PagedResult<InvoiceEventModel>> HandleAsync(InvoiceGetAllEventsQuery query, CancellationToken cancellationToken = default)
        {
            // EventTypes are joined by commas into a single event_types value, and since_date is
            // sent date-only.
            var path = WithQuery("invoices/events.json", ("since_date", DateOnly(query.SinceDate)), ("since_id", query.SinceId),
                ("invoice_uid", query.InvoiceUid), ("with_change_invoice_status", query.WithChangeInvoiceStatus),
                ("event_types", Joined(query.EventTypes)));
            // Events come wrapped in events, not in invoices.
            return GetPageAsync<InvoiceEventModel>(query, path, query.PageParameters, "events", cancellationToken);
        }

        /// <summary>
        /// Dates go as yyyy-MM-dd, and the addresses in the fields an invoice is created with
        /// (address, address_2), not those it is read with (street, line2).
        /// </summary>
        public Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceCreateRequest> command, CancellationToken cancellationToken = default)
        {
            var request = command.Request;
            // The serializer turns the anonymous type's member names into snake_case (UnitPrice
            // becomes unit_price), while the names written out here are already the service's own.
            // Null members, such as an absent address or LineItems, are left out of the body.
            var invoice = new
            {
                line_items = request.LineItems?.Select(line => new
                {
                    line.Title, line.Quantity, line.UnitPrice, line.Taxable, line.TaxCode,
                    period_range_start = DateOnly(line.PeriodRangeStart), period_range_end = DateOnly(line.PeriodRangeEnd)
                }),
                issue_date = DateOnly(request.IssueDate), request.NetTerms, request.PaymentInstructions, request.Memo,
                seller_address = Address(request.SellerAddress), billing_address = Address(request.BillingAddress),
                shipping_address = Address(request.ShippingAddress)
            };
            // SubscriptionId only picks the route and is not sent in the body; the answer is
            // unwrapped from invoice.
            return SendAsync<InvoiceModel>(HttpMethod.Post, request, $"subscriptions/{request.SubscriptionId}/invoices.json",
                new { invoice }, "invoice", cancellationToken);
        }

        /// <summary>
        /// The service answers with the changes (before and after) rather than an invoice, so the
        /// invoice is read and shown with each change's after value; nothing is stored.
        /// </summary>
        public async Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoicePreviewCustomerInformationChangesRequest> command,
            CancellationToken cancellationToken = default)
        {
            // changes is the object found under the answer's changes key; each of its entries is
            // expected to carry an after value.
            var changes = await SendAsync<JObject>(HttpMethod.Post, command.Request,
                $"invoices/{command.Identifier.Id}/customer_information/preview.json", null, "changes", cancellationToken);
            // This read validates the request again. The invoice is kept as a JObject so the
            // changes can be laid over it before mapping.
            var invoice = await GetAsync<JObject>(command.Request, $"invoices/{command.Identifier.Id}.json", null, cancellationToken);
            // Each pair links a change's name to the invoice field it replaces; payer lands on
            // customer.
            foreach (var (change, field) in new[] { ("payer", "customer"), ("billing_address", "billing_address"), ("shipping_address", "shipping_address"), ("custom_fields", "custom_fields") })
            {
                // A missing after, or one that is JSON null, leaves the invoice's field as it is.
                if (changes?[change]?["after"] is JToken after && after.Type != JTokenType.Null)
                {
                    if (invoice[field] is JObject current && after is JObject changed)
                    {
                        // Merging keeps the invoice's values for any fields the change doesn't
                        // carry.
                        current.Merge(changed);
                    }
                    else
                    {
                        // When either side is not an object, the after value replaces the field
                        // whole.
                        invoice[field] = after;
                    }
                }
            }

            return invoice.ToObject<InvoiceModel>(Serializer)!;
        }

        public Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceRefundRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The refund is sent under the refund key, and the answer is read with no root.
            return SendAsync<InvoiceModel>(HttpMethod.Post, command.Request, $"invoices/{command.Identifier.Id}/refunds.json",
                new { refund = command.Request }, null, cancellationToken);
        }

        public Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceReopenRequest> command,
            CancellationToken cancellationToken = default)
        {
            // Reopening sends no body.
            return SendAsync<InvoiceModel>(HttpMethod.Post, command.Request, $"invoices/{command.Identifier.Id}/reopen.json", null,
                null, cancellationToken);
        }

        /// <summary>
        /// The service answers a delivery with no content, so the invoice is read after it.
        /// </summary>
        public async Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceSendRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The request itself is the body, with no wrapper, and the empty answer is discarded.
            await SendAsync(HttpMethod.Post, command.Request, $"invoices/{command.Identifier.Id}/deliveries.json", command.Request,
                cancellationToken);
            // This read validates the request again, and a 404 here gives null.
            return await GetAsync<InvoiceModel>(command.Request, $"invoices/{command.Identifier.Id}.json", null, cancellationToken);
        }

        public Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceUpdateCustomerInformationRequest> command,
            CancellationToken cancellationToken = default)
        {
            // No body is sent; only the uid in the path names the invoice.
            return SendAsync<InvoiceModel>(HttpMethod.Put, command.Request,
                $"invoices/{command.Identifier.Id}/customer_information.json", null, null, cancellationToken);
        }

        public Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceVoidRequest> command,
            CancellationToken cancellationToken = default)
        {
            // @void escapes the C# keyword so that the body's key is void.
            return SendAsync<InvoiceModel>(HttpMethod.Post, command.Request, $"invoices/{command.Identifier.Id}/void.json",
                new { @void = command.Request }, null, cancellationToken);
        }

        public Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceCreatePaymentRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The request goes as the body without a wrapper, and the answer is taken as the
            // invoice with no root.
            return SendAsync<InvoiceModel>(HttpMethod.Post, command.Request, $"invoices/{command.Identifier.Id}/payments.json",
                command.Request, null, cancellationToken);
        }

        /// <summary>
        /// The service spreads the payment over the subscription's open invoices and answers with
        /// what it paid; the invoice the identifier names is read after it, or the first one paid
        /// when none is named.
        /// </summary>
        public async Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceCreateBulkPaymentRequest> command,
            CancellationToken cancellationToken = default)
        {
            var request = command.Request;
            // The renamed members give the service's payment_method and payment_details, while
            // Amount and Memo become amount and memo through the naming strategy.
            var payment = new
            {
                request.Amount, request.Memo, payment_method = request.PaymentMethodName,
                payment_details = request.PaymentMethodDetails
            };
            // The answer is kept as JSON, and only its paid_invoices list is read from it.
            var paid = await SendAsync<JObject>(HttpMethod.Post, request, $"subscriptions/{request.SubscriptionId}/payments.json",
                new { payment }, null, cancellationToken);
            // Without a uid in the identifier, the first paid invoice supplies one:
            // {"paid_invoices":[{"invoice_id":"a"}]} gives "a". An empty or missing list gives
            // null.
            var uid = string.IsNullOrEmpty(command.Identifier?.Id)
                ? paid?["paid_invoices"]?.FirstOrDefault()?["invoice_id"]?.ToString()
                : command.Identifier.Id;
            // When there is no uid to read, the result is null even though the payment was sent.
            return uid == null
                ? null!
                : await GetAsync<InvoiceModel>(request, $"invoices/{uid}.json", null, cancellationToken);
        }

        private static object? Address(AddressModel? address)
        {
            // Maps the read model's Street and Line2 onto the create fields. The other members
            // convert through the naming strategy, and a null address stays null and is left out
            // of the body.
            return address == null
                ? null
                : new { address = address.Street, address_2 = address.Line2, address.City, address.State, address.Zip, address.Country };
        }
    }
}
