// The library's example: signs a customer up on a site and bills them, through the library's own
// web clients. Usage: dotnet run --project examples/Bratalor.Chargify.Example -- SITE_ADDRESS API_KEY
// (or CHARGIFY_SITE and CHARGIFY_API_KEY in the environment).
using System.Net.Http.Headers;
using System.Text;
using Bratalor.Chargify.Domain.Component;
using Bratalor.Chargify.Domain.Component.Queries;
using Bratalor.Chargify.Domain.Invoice;
using Bratalor.Chargify.Domain.Invoice.Commands;
using Bratalor.Chargify.Domain.Invoice.Commands.Requests;
using Bratalor.Chargify.Domain.Product;
using Bratalor.Chargify.Domain.Product.Commands;
using Bratalor.Chargify.Domain.Product.Commands.Requests;
using Bratalor.Chargify.Domain.ProductFamily;
using Bratalor.Chargify.Domain.ProductFamily.Commands;
using Bratalor.Chargify.Domain.ProductFamily.Commands.Requests;
using Bratalor.Chargify.Domain.Site;
using Bratalor.Chargify.Domain.Site.Queries;
using Bratalor.Chargify.Domain.Subscription;
using Bratalor.Chargify.Domain.Subscription.Commands;
using Bratalor.Chargify.Domain.Subscription.Commands.Requests;
using Bratalor.Chargify.Domain.Subscription.Queries;

// Runs the library end to end against a live site. It reads the site, creates a product family and
// a monthly product, and signs a customer up with a card. It then allocates a component, bills and
// pays an invoice, and prints the subscription, the invoice and a renewal preview. Every web
// client shares one HttpClient whose base address (trimmed to exactly one trailing slash) and
// Basic header are set once, so each call supplies only a relative path. Each step feeds the next:
// the family id goes into the product, the product id into the subscription, and the subscription
// id into the allocation, invoice and preview. The exit code is 1 when the site or key is missing
// and 0 after printing.
var site = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CHARGIFY_SITE");
var apiKey = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("CHARGIFY_API_KEY");
// Only a missing value stops the run here; an empty argument or variable is not caught by this
// check.
if (site == null || apiKey == null)
{
    Console.Error.WriteLine("Give the site's address and the API key, as arguments or as CHARGIFY_SITE and CHARGIFY_API_KEY.");
    return 1;
}

// The site is the base address; the API key is the Basic user name, with "x" as password.
using var http = new HttpClient { BaseAddress = new Uri(site.TrimEnd('/') + "/") };
// The header value is the base64 of the key followed by ":x", so every request sent through this
// HttpClient carries the key as its user name.
http.DefaultRequestHeaders.Authorization =
    new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(apiKey + ":x")));
// These two clients are kept because they are used more than once below; the others are created
// for a single call on the same HttpClient.
var subscriptions = new SubscriptionWebClient(http);
var invoices = new InvoiceWebClient(http);

var siteModel = await new SiteWebClient(http).HandleAsync(new SiteGetQuery());
Console.WriteLine($"Site: {siteModel.Name} ({siteModel.Currency})");

var family = await new ProductFamilyWebClient(http).HandleAsync(new ProductFamilyCommand<ProductFamilyCreateRequest>(
    new ProductFamilyIdentifier(), new ProductFamilyCreateRequest { Name = "Example Plans " + DateTime.Now.Ticks }));
var product = await new ProductWebClient(http).HandleAsync(new ProductCommand<ProductCreateRequest>(new ProductIdentifier(),
    new ProductCreateRequest
    {
        ProductFamilyId = family.Id, Name = "Basic", Handle = "basic-" + family.Id, PriceInCents = 2500, Interval = 1,
        IntervalUnit = "month"
    }));
Console.WriteLine($"Product: {product.Name} at {product.Price:0.00} a {product.IntervalUnit}");

var subscription = await subscriptions.HandleAsync(new SubscriptionCommand<SubscriptionCreateRequest>(new SubscriptionIdentifier(),
    new SubscriptionCreateRequest
    {
        ProductId = product.Id,
        CustomerAttributes = new SubscriptionCustomerCreateRequest { FirstName = "Ada", LastName = "Lovelace", Email = "ada@example.com" },
        CreditCardAttributes = new SubscriptionCreditCardCreateRequest
        {
            FullNumber = "4111111111111111", ExpirationMonth = "12", ExpirationYear = (DateTime.Now.Year + 2).ToString()
        }
    }));

// Takes the first component on the first page, which is page 1 with 20 items when no paging is
// given; First throws when the site has no components, since this example creates none.
var component = (await new ComponentWebClient(http).HandleAsync(new ComponentGetAllQuery())).Items.First();
// The allocation names the new subscription through its identifier and the component by its id,
// with a quantity of 3.
var allocation = await subscriptions.HandleAsync(new SubscriptionCommand<SubscriptionAllocateComponentRequest>(
    new SubscriptionIdentifier(subscription.Id), new SubscriptionAllocateComponentRequest
    {
        ComponentId = component.Id, Request = new SubscriptionComponentAllocateRequest { Quantity = 3 }
    }));
Console.WriteLine($"Allocated {allocation.Quantity} x {component.Name} (was {allocation.PreviousQuantity})");

// IssueDate is today's local date, and the single line item comes to 2 × 45.00 = 90.00 before
// anything the service adds.
var invoice = await invoices.HandleAsync(new InvoiceCommand<InvoiceCreateRequest>(new InvoiceIdentifier(), new InvoiceCreateRequest
{
    SubscriptionId = subscription.Id, IssueDate = DateTime.Today,
    LineItems = new[] { new InvoiceLineItemCreateRequest { Title = "Onboarding", Quantity = 2, UnitPrice = 45.00m } }
}));
// The payment is recorded as external, by check, for the DueAmount the service reported on the new
// invoice, and its answer replaces invoice so the printout shows the invoice after payment.
invoice = await invoices.HandleAsync(new InvoiceCommand<InvoiceCreatePaymentRequest>(new InvoiceIdentifier(invoice.Uid),
    new InvoiceCreatePaymentRequest
    {
        Type = "external", Payment = new InvoiceCreatePaymentPaymentRequest { Amount = invoice.DueAmount, Method = "check" }
    }));

// Re-reads the subscription so State and Customer reflect the allocation and payment rather than
// the answer given at creation.
subscription = await subscriptions.HandleAsync(new SubscriptionGetByIdQuery { Id = subscription.Id });
// Asks for a preview of the next renewal; the request carries no fields.
var renewal = await subscriptions.HandleAsync(new SubscriptionCommand<SubscriptionPreviewRenewalRequest>(
    new SubscriptionIdentifier(subscription.Id), new SubscriptionPreviewRenewalRequest()));
Console.WriteLine($"Subscription {subscription.Id}: {subscription.State}, customer {subscription.Customer?.Email}");
Console.WriteLine($"Invoice {invoice.Number}: {invoice.Status}, total {invoice.TotalAmount:0.00}, paid {invoice.PaidAmount:0.00}, due {invoice.DueAmount:0.00}");
// Dividing by the decimal 100m keeps the cents: 2550 gives 25.50, where integer division would
// give 25.
Console.WriteLine($"Renewal on {renewal.NextAssessmentAt:yyyy-MM-dd}: {renewal.TotalInCents / 100m:0.00}");
return 0;
