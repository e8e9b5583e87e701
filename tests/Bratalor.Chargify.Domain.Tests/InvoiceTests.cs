/*
 * Exercises the invoice client end to end against the in-process service shared through
 * StandInCollection, so each test first builds its own subscription and filters listings by that
 * subscription's id. SubscribeAsync makes a fresh 2500-cent product and signs up to it.
 * InvoiceAsync adds a two-line invoice totalling 38.50 to that subscription, and PayAsync posts an
 * external check payment against it. The tests then drive payments, refunds, voids, sends and
 * customer updates through InvoiceCommand wrappers and check the status and amounts in the
 * returned InvoiceModel. Refusals surface as HttpRequestException, and the tests inspect its
 * StatusCode or Message.
 */
using System.Net;
using Bratalor.Chargify.Domain.Common.Models;
using Bratalor.Chargify.Domain.CreditNote;
using Bratalor.Chargify.Domain.CreditNote.Queries;
using Bratalor.Chargify.Domain.Customer;
using Bratalor.Chargify.Domain.Customer.Commands;
using Bratalor.Chargify.Domain.Customer.Commands.Requests;
using Bratalor.Chargify.Domain.Invoice;
using Bratalor.Chargify.Domain.Invoice.Commands;
using Bratalor.Chargify.Domain.Invoice.Commands.Requests;
using Bratalor.Chargify.Domain.Invoice.Models;
using Bratalor.Chargify.Domain.Invoice.Queries;
using Bratalor.Chargify.Domain.Subscription;
using Bratalor.Chargify.Domain.Subscription.Commands;
using Bratalor.Chargify.Domain.Subscription.Commands.Requests;
using Bratalor.Chargify.Domain.Subscription.Models;
using Bratalor.Chargify.Domain.Transaction;
using Bratalor.Chargify.Domain.Transaction.Models;
using Bratalor.Chargify.Domain.Transaction.Queries;
using Xunit;

namespace Bratalor.Chargify.Domain.Tests;

[Collection(StandInCollection.Name)]
public class InvoiceTests
{
    /// <summary>
    /// One fixture instance serves every class in the collection, so data on the service
    /// accumulates across tests and is never reset between them.
    /// </summary>
    private readonly StandInFixture _fixture;
    private readonly InvoiceWebClient _invoices;

    public InvoiceTests(StandInFixture fixture)
    {
        _fixture = fixture;
        // The client is built on the fixture's authenticated HttpClient, so each call carries the
        // test API key.
        _invoices = new InvoiceWebClient(fixture.Http);
    }

    private async Task<SubscriptionModel> SubscribeAsync()
    {
        // A new product per call keeps each test's subscription, invoices and listings apart from
        // those that other tests make on the same service.
        var product = await CatalogueTests.CreateProductAsync(_fixture.Http, 2500);
        return await new SubscriptionWebClient(_fixture.Http).HandleAsync(
            new SubscriptionCommand<SubscriptionCreateRequest>(new SubscriptionIdentifier(), SubscriptionTests.Signup(product)));
    }

    /// <summary>
    /// The lines are 3 × 9.50 = 28.50 and 1 × 10.00 = 10.00, so the invoice totals 38.50. NetTerms
    /// 14 puts the due date fourteen days after the issue date, which defaults to today.
    /// </summary>
    private Task<InvoiceModel> InvoiceAsync(long subscriptionId, DateTime? issued = null)
    {
        return _invoices.HandleAsync(Command("", new InvoiceCreateRequest
        {
            SubscriptionId = subscriptionId, IssueDate = issued ?? DateTime.Today, NetTerms = 14, Memo = "thanks",
            SellerAddress = new AddressModel { Street = "1 Main St", Line2 = "Suite 2" },
            LineItems = new[]
            {
                new InvoiceLineItemCreateRequest { Title = "Hours", Quantity = 3, UnitPrice = 9.50m },
                new InvoiceLineItemCreateRequest { Title = "Setup", Quantity = 1, UnitPrice = 10.00m }
            }
        }));
    }

    /// <summary>
    /// Pairs a request with the uid of the invoice it targets; the constraint limits T to invoice
    /// request types.
    /// </summary>
    private static InvoiceCommand<T> Command<T>(string uid, T request) where T : IInvoiceRequest
    {
        return new InvoiceCommand<T>(new InvoiceIdentifier(uid), request);
    }

    /// <summary>
    /// Records an external payment by check of the given amount against the invoice with that uid
    /// and returns the invoice as it stands afterwards.
    /// </summary>
    private Task<InvoiceModel> PayAsync(string uid, decimal amount)
    {
        return _invoices.HandleAsync(Command(uid, new InvoiceCreatePaymentRequest
        {
            Type = "external", Payment = new InvoiceCreatePaymentPaymentRequest { Amount = amount, Method = "check", Memo = "cheque" }
        }));
    }

    [Fact]
    public async Task Invoice_is_created_open_with_line_totals_and_found_listed_and_its_events_listed()
    {
        var subscription = await SubscribeAsync();

        var created = await InvoiceAsync(subscription.Id);
        var byUid = await _invoices.HandleAsync(new InvoiceGetByIdQuery { Uid = created.Uid });
        var plain = await _invoices.HandleAsync(new InvoiceGetAllQuery { SubscriptionId = subscription.Id, Status = "open" });
        var withLines = await _invoices.HandleAsync(new InvoiceGetAllQuery { SubscriptionId = subscription.Id, LineItems = true });
        var events = await _invoices.HandleAsync(new InvoiceGetAllEventsQuery { InvoiceUid = created.Uid, EventTypes = new[] { "issue_invoice" } });

        // With nothing paid, the invoice is open and its due amount equals its total of 38.50.
        Assert.Equal(("open", 38.50m, 38.50m, 0m), (byUid.Status, byUid.TotalAmount, byUid.DueAmount, byUid.PaidAmount));
        Assert.Equal(new[] { 28.50m, 10.00m }, byUid.LineItems.Select(line => line.SubtotalAmount));
        // The due date is today plus the 14 net terms. The first name comes from the signup's
        // customer, and Line2 comes from the seller address given at creation.
        Assert.Equal((DateTime.Today.AddDays(14), "Grace", "Suite 2"), (byUid.DueDate, byUid.Customer.FirstName, byUid.Seller.Address!.Line2));
        // Without LineItems = true, the listing leaves line items null, while the next listing
        // includes both lines.
        Assert.Null(Assert.Single(plain.Items).LineItems);
        Assert.Equal(2, Assert.Single(withLines.Items).LineItems.Count());
        // Filtering on issue_invoice yields exactly one event, and it belongs to this invoice.
        Assert.Equal(created.Uid, Assert.Single(events.Items).Invoice.Uid);
    }

    [Fact]
    public async Task Paying_the_total_makes_the_invoice_paid_and_leaves_a_transaction_and_events()
    {
        var subscription = await SubscribeAsync();
        var created = await InvoiceAsync(subscription.Id);

        // Paying 8.50 of 38.50 leaves 30.00 due and the invoice still open. The second payment of
        // 30.00 then clears it.
        var partly = await PayAsync(created.Uid, 8.50m);
        var paid = await PayAsync(created.Uid, 30.00m);
        var events = await _invoices.HandleAsync(new InvoiceGetAllEventsQuery { InvoiceUid = created.Uid, WithChangeInvoiceStatus = "true" });
        // A page size of 200 lets this test's payment be found among those that every other test
        // made today on the shared service.
        var payments = await new TransactionWebClient(_fixture.Http).HandleAsync(new TransactionGetAllQuery
        {
            Kind = TransactionKindEnum.Payment, SinceDate = DateTime.Today, UntilDate = DateTime.Today, PageParameters = new() { Page = 1, PageSize = 200 }
        });

        Assert.Equal(("open", 30.00m), (partly.Status, partly.DueAmount));
        Assert.Equal(("paid", 0m, 38.50m, DateTime.Today), (paid.Status, paid.DueAmount, paid.PaidAmount, paid.PaidDate!.Value));
        // Events come back in the order they happened: one issue, one apply per payment, then the
        // status change to paid.
        Assert.Equal(new[] { "issue_invoice", "apply_payment", "apply_payment", "change_invoice_status" }, events.Items.Select(e => e.EventType));
        // 3000 cents is the second payment of 30.00; the 8.50 payment is also recorded but not
        // checked here.
        Assert.Contains(payments.Items, transaction => transaction.SubscriptionId == subscription.Id && transaction.AmountInCents == 3000);
    }

    [Fact]
    public async Task Bulk_payment_pays_the_oldest_open_invoice_first_and_returns_the_one_named()
    {
        var subscription = await SubscribeAsync();
        var newer = await InvoiceAsync(subscription.Id);
        // The older invoice is created second but dated three days back, so the issue date, not
        // the creation order, decides which invoice is paid first.
        var older = await InvoiceAsync(subscription.Id, DateTime.Today.AddDays(-3));
        var bulk = new InvoiceCreateBulkPaymentRequest { SubscriptionId = subscription.Id.ToString(), Amount = 40.00m, PaymentMethodName = "cash" };

        // The 40.00 covers the older invoice's 38.50 and leaves 1.50 applied to the newer one.
        var firstPaid = await _invoices.HandleAsync(Command("", bulk));
        // Naming the newer invoice's uid makes the response that invoice. Its 1.00 adds to the
        // 1.50 carried over, giving 2.50 paid and 38.50 − 2.50 = 36.00 due.
        var named = await _invoices.HandleAsync(Command(newer.Uid, new InvoiceCreateBulkPaymentRequest
        {
            SubscriptionId = subscription.Id.ToString(), Amount = 1.00m
        }));

        Assert.Equal((older.Uid, "paid"), (firstPaid.Uid, firstPaid.Status));
        Assert.Equal((newer.Uid, 2.50m, 36.00m), (named.Uid, named.PaidAmount, named.DueAmount));
    }

    [Fact]
    public async Task Refunding_10_of_a_paid_invoice_leaves_a_credit_note_of_10_and_can_void_it()
    {
        var subscription = await SubscribeAsync();
        // Paying the full 38.50 in one payment leaves exactly one entry in Payments, and the
        // refunds name its transaction id.
        var paid = await PayAsync((await InvoiceAsync(subscription.Id)).Uid, 38.50m);
        var paymentId = paid.Payments.Single().TransactionId;
        var notes = new CreditNoteWebClient(_fixture.Http);

        // A partial refund of 10.00 keeps the invoice paid and produces one credit note of 10.00
        // applied to it.
        var refunded = await _invoices.HandleAsync(Command(paid.Uid, new InvoiceRefundRequest { Amount = 10.00m, PaymentId = paymentId, Memo = "sorry" }));
        var listed = await notes.HandleAsync(new CreditNoteGetAllQuery { SubscriptionId = subscription.Id, Refunds = true });
        var note = await notes.HandleAsync(new CreditNoteGetByIdQuery { Uid = Assert.Single(listed.Items).Uid });
        // Refunding the remaining 28.50 with VoidInvoice set brings the refunded total to 38.50
        // and voids the invoice.
        var voided = await _invoices.HandleAsync(Command(paid.Uid, new InvoiceRefundRequest { Amount = 28.50m, PaymentId = paymentId, VoidInvoice = true }));

        Assert.Equal((10.00m, "paid"), (refunded.RefundAmount, refunded.Status));
        Assert.Equal((10.00m, "sorry", paid.Uid), (note.TotalAmount, note.Memo, note.Applications.Single().InvoiceUid));
        Assert.Equal(paymentId, Assert.Single(listed.Items.Single().Refunds).PaymentId);
        // The credit note listing asks only for refunds, so its line items stay null.
        Assert.Null(listed.Items.Single().LineItems);
        Assert.Equal(("voided", 38.50m), (voided.Status, voided.RefundAmount));
    }

    [Fact]
    public async Task Void_then_reopen_and_voiding_twice_gives_the_services_422()
    {
        var subscription = await SubscribeAsync();
        var created = await InvoiceAsync(subscription.Id);

        var voided = await _invoices.HandleAsync(Command(created.Uid, new InvoiceVoidRequest { Reason = "duplicate" }));
        // The second void is refused with 422 because the invoice is already voided.
        var again = await Assert.ThrowsAsync<HttpRequestException>(() =>
            _invoices.HandleAsync(Command(created.Uid, new InvoiceVoidRequest { Reason = "again" })));
        // Reopening restores the open status with the full 38.50 due again.
        var reopened = await _invoices.HandleAsync(Command(created.Uid, new InvoiceReopenRequest()));
        var events = await _invoices.HandleAsync(new InvoiceGetAllEventsQuery { InvoiceUid = created.Uid, EventTypes = new[] { "void_invoice" } });

        Assert.Equal(("voided", 0m), (voided.Status, voided.DueAmount));
        Assert.Equal(HttpStatusCode.UnprocessableEntity, again.StatusCode);
        Assert.Equal(("open", 38.50m), (reopened.Status, reopened.DueAmount));
        // Only one void_invoice event exists, and it carries the first reason, so the refused void
        // left no event.
        Assert.Contains("duplicate", Assert.Single(events.Items).EventData.ToString());
    }

    [Fact]
    public async Task Send_returns_the_invoice_and_a_bad_recipient_is_refused()
    {
        var subscription = await SubscribeAsync();
        var created = await InvoiceAsync(subscription.Id);

        // Sending answers with the invoice itself, which the uid check below relies on.
        var sent = await _invoices.HandleAsync(Command(created.Uid, new InvoiceSendRequest
        {
            RecipientEmails = new[] { "a@example.com" }, BccReceipientEmails = new[] { "audit@example.com" }
        }));
        // A BCC entry that is not an address fails the whole send, and the error message names the
        // recipient.
        var refused = await Assert.ThrowsAsync<HttpRequestException>(() => _invoices.HandleAsync(Command(created.Uid,
            new InvoiceSendRequest { RecipientEmails = new[] { "a@example.com" }, BccReceipientEmails = new[] { "nobody" } })));

        Assert.Equal(created.Uid, sent.Uid);
        Assert.Contains("recipient", refused.Message);
    }

    [Fact]
    public async Task Renamed_customer_shows_in_the_preview_and_after_the_update_in_the_invoice()
    {
        var subscription = await SubscribeAsync();
        var created = await InvoiceAsync(subscription.Id);
        // The customer changes after the invoice is issued, so the invoice keeps the old name
        // until it is updated.
        await new CustomerWebClient(_fixture.Http).HandleAsync(new CustomerCommand<CustomerChangeRequest>(
            new CustomerIdentifier(subscription.Customer!.Id), new CustomerChangeRequest { LastName = "Murray", Address = "1 Navy Way" }));

        // The preview shows the changed name and address without writing them, as the unchanged
        // stored invoice read next confirms.
        var preview = await _invoices.HandleAsync(Command(created.Uid, new InvoicePreviewCustomerInformationChangesRequest()));
        var stored = await _invoices.HandleAsync(new InvoiceGetByIdQuery { Uid = created.Uid });
        // The update copies the current customer details onto the invoice. The new street shows in
        // the shipping address here and in the billing address of the preview.
        var updated = await _invoices.HandleAsync(Command(created.Uid, new InvoiceUpdateCustomerInformationRequest()));

        Assert.Equal(("Murray", "1 Navy Way", created.Uid), (preview.Customer.LastName, preview.BillingAddress.Street, preview.Uid));
        Assert.Equal("Hopper", stored.Customer.LastName);
        Assert.Equal(("Murray", "1 Navy Way"), (updated.Customer.LastName, updated.ShippingAddress.Street));
    }

    [Fact]
    public async Task Payment_on_an_unknown_invoice_fails_with_404()
    {
        // No invoice has this uid, so the payment is answered with 404.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() => PayAsync("inv_unknown", 1m));

        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }
}
