/*
 * Drives the subscription client through signup, preview, lookup, state changes, payment profile
 * changes, balances and component allocation against the shared in-process service. Signup builds
 * a request for a customer with a unique email, a card and 3 seats of seeded component 20 at 2.00
 * each. With the 2500-cent product, a first period therefore costs 2500 + 600 = 3100 cents, and
 * SignUpAsync posts such a request for a fresh product. Each test filters listings by its own
 * product, customer or subscription id, because other tests' data stays on the service. Card
 * failures come back as typed payment exceptions, and other refusals as HttpRequestException.
 */
using System.Net;
using System.Net.Http.Json;
using Bratalor.Chargify.Domain.Common.Exceptions;
using Bratalor.Chargify.Domain.PaymentProfile;
using Bratalor.Chargify.Domain.PaymentProfile.Commands;
using Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests;
using Bratalor.Chargify.Domain.PaymentProfile.Queries;
using Bratalor.Chargify.Domain.Product.Models;
using Bratalor.Chargify.Domain.Subscription;
using Bratalor.Chargify.Domain.Subscription.Commands;
using Bratalor.Chargify.Domain.Subscription.Commands.Requests;
using Bratalor.Chargify.Domain.Subscription.Models;
using Bratalor.Chargify.Domain.Subscription.Queries;
using Bratalor.Chargify.Domain.Transaction;
using Bratalor.Chargify.Domain.Transaction.Models;
using Bratalor.Chargify.Domain.Transaction.Queries;
using Xunit;
using ZettaVision.CloudCore.Domain.Exceptions;

namespace Bratalor.Chargify.Domain.Tests;

[Collection(StandInCollection.Name)]
public class SubscriptionTests
{
    private readonly StandInFixture _fixture;
    private readonly SubscriptionWebClient _subscriptions;

    public SubscriptionTests(StandInFixture fixture)
    {
        _fixture = fixture;
        _subscriptions = new SubscriptionWebClient(fixture.Http);
    }

    /// <summary>
    /// Internal so that InvoiceTests can reuse it. The unique email and an expiry one year ahead
    /// keep each signup distinct and its card unexpired, while callers pass another card number or
    /// seat count to change the charge or the card's outcome.
    /// </summary>
    internal static SubscriptionCreateRequest Signup(ProductModel product, string cardNumber = "4111111111111111", int seats = 3)
    {
        return new SubscriptionCreateRequest
        {
            ProductId = product.Id,
            CustomerAttributes = new SubscriptionCustomerCreateRequest
            {
                FirstName = "Grace", LastName = "Hopper", Email = $"grace.{Guid.NewGuid():N}@example.com"
            },
            CreditCardAttributes = new SubscriptionCreditCardCreateRequest
            {
                FullNumber = cardNumber, ExpirationMonth = "12", ExpirationYear = (DateTime.Now.Year + 1).ToString(),
                CardType = "visa", BillingAddress2 = "Apt 1"
            },
            Components = new[] { new SubscriptionComponentCreateRequest { ComponentId = 20, AllocatedQuantity = seats } }
        };
    }

    private async Task<SubscriptionModel> SignUpAsync(int seats = 3)
    {
        var product = await CatalogueTests.CreateProductAsync(_fixture.Http, 2500);
        return await _subscriptions.HandleAsync(Command(0, Signup(product, seats: seats)));
    }

    /// <summary>
    /// Pairs a request with the id of the subscription it targets.
    /// </summary>
    private static SubscriptionCommand<T> Command<T>(long id, T request) where T : ISubscriptionRequest
    {
        return new SubscriptionCommand<T>(new SubscriptionIdentifier(id), request);
    }

    [Fact]
    public async Task Signup_creates_customer_card_components_coupon_and_metafields_and_charges_the_first_period()
    {
        var product = await CatalogueTests.CreateProductAsync(_fixture.Http, 2500);
        var request = Signup(product);
        // Clearing ProductId makes the service find the product by its handle instead.
        request.ProductId = null;
        request.ProductHandle = product.Handle;
        // WELCOME takes 500 cents off the 3100-cent first period, so the signup revenue is 26.00.
        request.CouponCodes = new[] { "WELCOME" };
        request.Metafields = new Dictionary<string, string> { ["plan-color"] = "blue" };

        var created = await _subscriptions.HandleAsync(Command(0, request));
        var components = await _subscriptions.HandleAsync(new SubscriptionGetAllComponentsQuery { Id = created.Id });
        // Filtering by the metafield and the fresh product means exactly this subscription
        // matches.
        var byMetafield = await _subscriptions.HandleAsync(new SubscriptionGetAllQuery
        {
            Metafields = new Dictionary<string, string> { ["plan-color"] = "blue" }, ProductId = product.Id
        });
        // A second signup reuses the first customer and card by id instead of sending their
        // attributes again.
        var second = await _subscriptions.HandleAsync(Command(0, new SubscriptionCreateRequest
        {
            ProductId = product.Id, CustomerId = created.Customer!.Id, PaymentProfileId = created.CreditCard!.Id
        }));

        // Only the last four digits stay visible in the masked number.
        Assert.Equal(("active", "Grace", "XXXX-XXXX-XXXX-1111", "Apt 1"),
            (created.State, created.Customer.FirstName, created.CreditCard.MaskedCardNumber, created.CreditCard.BillingAddress2));
        // A zero balance shows that the first period was fully paid at signup.
        Assert.Equal((product.Id, "WELCOME", "26.00", 0), (created.Product.Id, created.CouponCode, created.SignupRevenue, created.BalanceInCents));
        // The first period runs one calendar month from signup.
        Assert.Equal(DateTime.Now.AddMonths(1).Date, created.CurrentPeriodEndsAt!.Value.Date);
        Assert.Equal((20L, 3m), (Assert.Single(components).ComponentId, components.Single().AllocatedQuantity));
        Assert.Equal(created.Id, Assert.Single(byMetafield.Items).Id);
        Assert.Equal((created.Customer.Id, created.CreditCard.Id), (second.Customer!.Id, second.CreditCard!.Id));
    }

    [Fact]
    public async Task Signup_preview_prices_both_periods_and_stores_nothing()
    {
        var product = await CatalogueTests.CreateProductAsync(_fixture.Http, 2500);
        var request = Signup(product);
        // HALF takes 50 percent: the 3100 subtotal minus a 1550 discount leaves 1550 for the first
        // period.
        request.CouponCodes = new[] { "HALF" };

        var preview = await _subscriptions.HandleAsync(Command(0, new SubscriptionCreatePreviewRequest { Request = request }));
        var listed = await _subscriptions.HandleAsync(new SubscriptionGetAllQuery { ProductId = product.Id });

        Assert.Equal((3100, 1550, 1550), (preview.CurrentBillingManifest.SubtotalInCents,
            preview.CurrentBillingManifest.TotalDiscountInCents, preview.CurrentBillingManifest.TotalInCents));
        // The line items are the product at 2500, the seats at 3 × 200 = 600, and the discount as
        // a negative line of −1550.
        Assert.Equal(new[] { 2500, 600, -1550 }, preview.CurrentBillingManifest.LineItems.Select(line => line.AmountInCents));
        // The next period is priced at the full 3100, so the coupon counts only for the first
        // period.
        Assert.Equal(3100, preview.NextBillingManifest.TotalInCents);
        // The listing for the product is empty, so the preview created no subscription.
        Assert.Empty(listed.Items);
    }

    [Fact]
    public async Task Subscription_is_found_by_id_and_reference_and_listed_by_customer_and_state()
    {
        var product = await CatalogueTests.CreateProductAsync(_fixture.Http, 2500);
        var reference = "sub-" + Guid.NewGuid().ToString("N");
        // The library's signup has no reference field, so this one is made as another system would.
        var posted = await _fixture.Http.PostAsJsonAsync("subscriptions.json", new
        {
            subscription = new { product_id = product.Id, reference, customer_attributes = new { first_name = "A", last_name = "B", email = "a@b.c" } }
        });
        posted.EnsureSuccessStatusCode();
        // The reference is unique per run, so the lookup finds only the subscription just posted.
        var byReference = await _subscriptions.HandleAsync(new SubscriptionGetByReferenceQuery { Reference = reference });

        var byId = await _subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = byReference.Id });
        // The same customer is listed under active but not under canceled, so the state filter
        // applies along with the customer filter.
        var active = await _subscriptions.HandleAsync(new SubscriptionGetAllQuery { CustomerId = byId.Customer!.Id, State = "active" });
        var canceled = await _subscriptions.HandleAsync(new SubscriptionGetAllQuery { CustomerId = byId.Customer.Id, State = "canceled" });

        Assert.Equal((product.Id, "a@b.c"), (byId.Product.Id, byId.Customer.Email));
        Assert.Equal(byId.Id, Assert.Single(active.Items).Id);
        Assert.Empty(canceled.Items);
    }

    [Fact]
    public async Task Hold_then_reactivate_goes_on_hold_then_active_and_charges_again()
    {
        var created = await SignUpAsync();

        var held = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionHoldRequest()));
        // Reactivation charges a new period, so total revenue doubles the signup's amount, and
        // PreviousState records on_hold.
        var reactivated = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionReactivateRequest()));

        Assert.Equal(("on_hold", "active", "on_hold"), (held.State, reactivated.State, reactivated.PreviousState));
        Assert.Equal(created.TotalRevenueInCents * 2, reactivated.TotalRevenueInCents);
    }

    [Fact]
    public async Task Cancel_at_end_of_period_is_delayed_and_can_be_withdrawn_while_cancel_now_cancels()
    {
        var created = await SignUpAsync();

        // Without CancelAtEndOfPeriod set to false, the cancellation is only scheduled, for the
        // end of the current period, as the first assertion expects.
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionCancelRequest { CancellationMessage = "later" }));
        var delayed = await _subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = created.Id });
        // Withdrawing the scheduled cancellation clears both the flag and the date.
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionCancelDelayedCancellationRequest()));
        var withdrawn = await _subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = created.Id });
        // Setting CancelAtEndOfPeriod to false cancels at once, and the reason code price comes
        // from the seed.
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionCancelRequest
        {
            CancelAtEndOfPeriod = false, CancellationMessage = "too dear", ReasonCode = "price"
        }));
        var canceled = await _subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = created.Id });

        Assert.Equal((true, created.CurrentPeriodEndsAt), (delayed.CancelAtEndOfPeriod!.Value, delayed.DelayedCancelAt));
        Assert.Equal((false, (DateTime?)null), (withdrawn.CancelAtEndOfPeriod!.Value, withdrawn.DelayedCancelAt));
        Assert.Equal(("canceled", "too dear", "price"), (canceled.State, canceled.CancellationMessage, canceled.ReasonCode));
    }

    [Fact]
    public async Task Payment_profile_collection_method_and_next_billing_date_are_changed()
    {
        var created = await SignUpAsync();
        var profiles = new PaymentProfileWebClient(_fixture.Http);
        // A second card for the same customer gives the subscription another profile to switch to.
        var other = await profiles.HandleAsync(new PaymentProfileCommand<PaymentProfileCreateRequest>(new PaymentProfileIdentifier(),
            new PaymentProfileCreateRequest { CustomerId = created.Customer!.Id, FullNumber = "5555555555554444", ExpirationMonth = 1, ExpirationYear = 2099 }));
        var nextBilling = DateTime.Now.AddDays(10);

        var changed = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionChangePaymentProfileRequest { PaymentProfileId = other.Id }));
        var remittance = await _subscriptions.HandleAsync(Command(created.Id,
            new SubscriptionChangePaymentCollectionMethodRequest { PaymentCollectionMethod = "remittance" }));
        var moved = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionChangeNextBillingAtRequest { NextBillingAt = nextBilling }));
        // Once the added profile is removed from the subscription and the original card is removed
        // too, the customer has no profiles left and the subscription has no card.
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionRemovePaymentProfileRequest { PaymentProfileId = other.Id }));
        await profiles.HandleAsync(new PaymentProfileCommand<PaymentProfileRemoveRequest>(new PaymentProfileIdentifier(created.CreditCard!.Id),
            new PaymentProfileRemoveRequest { SubscriptionId = created.Id }));

        // moved is read after the switch, so its card id confirms that the profile change held.
        Assert.Equal(("XXXX-XXXX-XXXX-4444", other.Id), (changed.MaskedCardNumber, moved.CreditCard!.Id));
        Assert.Equal("remittance", remittance.PaymentCollectionMethod);
        // Comparing with the s format drops fractional seconds, so only the date and time to the
        // second must survive the round trip.
        Assert.Equal(nextBilling.ToString("s"), moved.NextAssessmentAt!.Value.ToString("s"));
        Assert.Empty((await profiles.HandleAsync(new PaymentProfileGetAllQuery { CustomerId = created.Customer.Id })).Items);
        Assert.Null((await _subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = created.Id })).CreditCard);
    }

    [Fact]
    public async Task Prepayment_and_service_credit_move_their_balances()
    {
        var created = await SignUpAsync();

        // The 12.50 prepayment is kept as 1250 cents, separate from service credit.
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionCreatePrepaymentRequest
        {
            Amount = 12.50m, Method = "cash", Details = "till", Memo = "upfront"
        }));
        // A credit of 10 less a deduction of 4 leaves 6, stored as 600 cents.
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionIssueServiceCreditRequest { Amount = 10m }));
        await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionDeductServiceCreditRequest { Amount = 4m }));
        var after = await _subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = created.Id });

        Assert.Equal((1250, 600), (after.PrepaymentBalanceInCents, after.CreditBalanceInCents));
        // Deducting 7 exceeds the 6 left, so the service refuses it.
        await Assert.ThrowsAsync<HttpRequestException>(() =>
            _subscriptions.HandleAsync(Command(created.Id, new SubscriptionDeductServiceCreditRequest { Amount = 7m })));
    }

    [Fact]
    public async Task Allocating_5_after_3_records_previous_quantity_and_charges_the_difference()
    {
        var created = await SignUpAsync();

        // Previewing a change from 3 to 5 seats prices the 2 extra seats at 2.00 each, 400 cents,
        // without allocating them.
        var previewOne = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionPreviewAllocateComponentRequest
        {
            Request = new SubscriptionAllocateComponentRequest { ComponentId = 20, Request = new SubscriptionComponentAllocateRequest { Quantity = 5 } }
        }));
        // Previewing 1 seat reads as a downgrade of 2 seats and a credit of −400. Neither preview
        // changes anything, so the real allocation still starts from 3.
        var previewMany = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionPreviewAllocateComponentsRequest
        {
            Allocations = new[] { new SubscriptionComponentAllocateWithComponentIdRequest { ComponentId = 20, Quantity = 1 } }
        }));
        // The memo is stored on the allocation and returned by the history query.
        var allocated = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionAllocateComponentRequest
        {
            ComponentId = 20, Request = new SubscriptionComponentAllocateRequest { Quantity = 5, Memo = "growth" }
        }));
        var history = await _subscriptions.HandleAsync(new SubscriptionGetAllComponentAllocationsQuery { Id = created.Id, ComponentId = 20 });
        // After the allocation, renewal costs 2500 + 5 × 200 = 3500 and stays due at the current
        // period end.
        var renewal = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionPreviewRenewalRequest()));

        Assert.Equal(400, previewOne.TotalInCents);
        Assert.Equal((-400, "downgrade", 2m), (previewMany.TotalInCents, previewMany.LineItems!.Single().Direction,
            previewMany.Allocations!.Single().PreviousQuantity - previewMany.Allocations!.Single().Quantity));
        Assert.Equal((3m, 5m, 400), (allocated.PreviousQuantity, allocated.Quantity, allocated.Payment!.AmountInCents!.Value));
        Assert.Equal(("growth", 3m), (Assert.Single(history).Memo, history.Single().PreviousQuantity));
        Assert.Equal((3500, created.CurrentPeriodEndsAt), (renewal.TotalInCents, renewal.NextAssessmentAt));
    }

    [Fact]
    public async Task Signup_renewal_preview_sums_product_and_component_prices()
    {
        var created = await SignUpAsync();

        // Without changes, renewal repeats the signup price: 2500 for the product plus 3 × 200 =
        // 600 for seats, with the full 3100 due.
        var renewal = await _subscriptions.HandleAsync(Command(created.Id, new SubscriptionPreviewRenewalRequest()));

        Assert.Equal((3100, 3100), (renewal.TotalInCents, renewal.TotalAmountDueInCents));
        Assert.Equal(new[] { 2500, 600 }, renewal.LineItems!.Select(line => line.AmountInCents));
    }

    [Fact]
    public async Task Expired_card_gives_PaymentRequiredException_and_3DS_card_gives_its_action_link()
    {
        var product = await CatalogueTests.CreateProductAsync(_fixture.Http, 2500);
        var expired = Signup(product);
        // A card that expired last year is declined with payment required.
        expired.CreditCardAttributes!.ExpirationYear = (DateTime.Now.Year - 1).ToString();

        var declined = await Assert.ThrowsAsync<PaymentRequiredException>(() => _subscriptions.HandleAsync(Command(0, expired)));
        // The test expects this card number to make the service ask for strong customer
        // authentication, with the exception message carrying the link to complete it.
        var authenticate = await Assert.ThrowsAsync<PaymentRequiredWithStrongCustomerAuthenticationException>(() =>
            _subscriptions.HandleAsync(Command(0, Signup(product, "4000002760003184"))));

        Assert.Contains("expired", declined.Message);
        // The port in the link differs on each run, hence the digit pattern.
        Assert.Matches("http://127.0.0.1:\\d+/3d-secure/checkout/pay_", authenticate.Message);
        // Neither failed signup left a subscription for the product.
        Assert.Empty((await _subscriptions.HandleAsync(new SubscriptionGetAllQuery { ProductId = product.Id })).Items);
    }

    [Fact]
    public async Task Cancel_on_an_unknown_subscription_fails_with_404()
    {
        // No subscription has id 999999, so the cancellation is answered with 404.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() =>
            _subscriptions.HandleAsync(Command(999999, new SubscriptionCancelRequest { CancelAtEndOfPeriod = false })));

        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task Transactions_of_one_kind_between_two_dates_are_listed()
    {
        var created = await SignUpAsync();
        var transactions = new TransactionWebClient(_fixture.Http);

        // A page size of 200 fits the payments of every test run today on the shared service, so
        // this signup's payment appears on the first page.
        var payments = await transactions.HandleAsync(new TransactionGetAllQuery
        {
            Kind = TransactionKindEnum.Payment, SinceDate = DateTime.Today, UntilDate = DateTime.Today,
            PageParameters = new() { Page = 1, PageSize = 200 }
        });
        // The seed holds no transactions and the service starts fresh for the run, so a window of
        // yesterday is empty.
        var yesterday = await transactions.HandleAsync(new TransactionGetAllQuery
        {
            Kind = TransactionKindEnum.Payment, SinceDate = DateTime.Today.AddDays(-1), UntilDate = DateTime.Today.AddDays(-1)
        });

        // The signup's card charge appears as a single payment of 3100 cents for this
        // subscription.
        var payment = Assert.Single(payments.Items, transaction => transaction.SubscriptionId == created.Id);
        Assert.Equal(("payment", 3100), (payment.TransactionType, payment.AmountInCents));
        // The kind filter leaves out every other transaction type.
        Assert.All(payments.Items, transaction => Assert.Equal("payment", transaction.TransactionType));
        Assert.Empty(yesterday.Items);
    }
}
