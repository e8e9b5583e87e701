/*
 * Exercises the catalogue web clients for product families, products, components, coupons, the
 * site and reason codes against the HTTP service reached through the shared fixture's client, and
 * asserts what each query and command returns. Commands pair an identifier with a request, and
 * queries are plain objects; both go through the clients' HandleAsync overloads. Tests that make
 * records first create a new family or give it a GUID-based name, so lookups and counts see only
 * their own data even though every test shares one service. Component and coupon tests instead
 * read records the service is expected to hold already under fixed ids, such as family 10.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using Bratalor.Chargify.Domain.Component;
using Bratalor.Chargify.Domain.Component.Commands;
using Bratalor.Chargify.Domain.Component.Commands.Requests;
using Bratalor.Chargify.Domain.Component.Queries;
using Bratalor.Chargify.Domain.Coupon;
using Bratalor.Chargify.Domain.Coupon.Queries;
using Bratalor.Chargify.Domain.Product;
using Bratalor.Chargify.Domain.Product.Commands;
using Bratalor.Chargify.Domain.Product.Commands.Requests;
using Bratalor.Chargify.Domain.Product.Models;
using Bratalor.Chargify.Domain.Product.Queries;
using Bratalor.Chargify.Domain.ProductFamily;
using Bratalor.Chargify.Domain.ProductFamily.Commands;
using Bratalor.Chargify.Domain.ProductFamily.Commands.Requests;
using Bratalor.Chargify.Domain.ProductFamily.Models;
using Bratalor.Chargify.Domain.ProductFamily.Queries;
using Bratalor.Chargify.Domain.ReasonCode;
using Bratalor.Chargify.Domain.ReasonCode.Queries;
using Bratalor.Chargify.Domain.Site;
using Bratalor.Chargify.Domain.Site.Queries;
using Xunit;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Tests;

/// <summary>
/// Joining this collection makes xUnit give every class in it the same fixture instance and keeps
/// their tests from running in parallel with each other, so state written by one test is visible to
/// later ones.
/// </summary>
[Collection(StandInCollection.Name)]
public class CatalogueTests
{
    /// <summary>
    /// Kept for its Client method, which builds an HttpClient with other credentials, as the 401
    /// test needs.
    /// </summary>
    private readonly StandInFixture _fixture;
    /// <summary>
    /// These three clients all wrap fixture.Http, so they send to the same address with the same
    /// credentials.
    /// </summary>
    private readonly ProductFamilyWebClient _families;
    private readonly ProductWebClient _products;
    private readonly ComponentWebClient _components;

    /// <summary>
    /// xUnit builds a new instance for each test, so the clients are rebuilt each time but always
    /// over the one shared HttpClient.
    /// </summary>
    public CatalogueTests(StandInFixture fixture)
    {
        _fixture = fixture;
        _families = new ProductFamilyWebClient(fixture.Http);
        _products = new ProductWebClient(fixture.Http);
        _components = new ComponentWebClient(fixture.Http);
    }

    /// <summary>
    /// A new family with one monthly product at the given price.
    /// </summary>
    internal static async Task<ProductModel> CreateProductAsync(HttpClient http, long priceInCents)
    {
        // The "N" format gives 32 hex digits with no hyphens, so each call makes a family name no
        // earlier run has used on the same service.
        var name = "Plans " + Guid.NewGuid().ToString("N");
        // Create commands take an empty identifier because the family has no id until the service
        // returns one.
        var family = await new ProductFamilyWebClient(http).HandleAsync(new ProductFamilyCommand<ProductFamilyCreateRequest>(
            new ProductFamilyIdentifier(), new ProductFamilyCreateRequest { Name = name }));
        // The handle includes the new family's id, so products made by repeated calls get distinct
        // handles; the price is sent in cents.
        return await new ProductWebClient(http).HandleAsync(new ProductCommand<ProductCreateRequest>(new ProductIdentifier(),
            new ProductCreateRequest
            {
                ProductFamilyId = family.Id, Name = "Basic", Handle = "basic-" + family.Id, PriceInCents = priceInCents,
                Interval = 1, IntervalUnit = "month"
            }));
    }

    [Fact]
    public async Task Site_and_reason_codes_are_read_from_the_service()
    {
        var site = await new SiteWebClient(_fixture.Http).HandleAsync(new SiteGetQuery());
        var codes = await new ReasonCodeWebClient(_fixture.Http).HandleAsync(new ReasonCodeGetAllQuery());

        // Comparing tuples checks both fields in one assertion and shows both in the failure
        // message.
        Assert.Equal(("Test Site", "USD"), (site.Name, site.Currency));
        Assert.Equal(new[] { "EUR" }, site.NonPrimaryCurrencies);
        // Sequence equality is ordered, so the service must return the codes in exactly this
        // order.
        Assert.Equal(new[] { "price", "other" }, codes.Items.Select(code => code.Code));
    }

    [Fact]
    public async Task Product_family_is_created_found_listed_and_removed()
    {
        // The fixed handle "cloud" is looked up by handle below, and the family is removed at the
        // end of the test.
        var created = await _families.HandleAsync(new ProductFamilyCommand<ProductFamilyCreateRequest>(
            new ProductFamilyIdentifier(), new ProductFamilyCreateRequest { Name = "Cloud", Handle = "cloud", Description = "d" }));

        var byId = await _families.HandleAsync(new ProductFamilyGetByIdQuery { Id = created.Id });
        var byHandle = await _families.HandleAsync(new ProductFamilyGetByHandleQuery { Handle = "cloud" });
        // A page of 200 leaves room for the families other tests have added to the shared service,
        // so the new one should appear on page 1.
        var all = await _families.HandleAsync(new ProductFamilyGetAllQuery
        {
            PageParameters = new PageParametersModel { Page = 1, PageSize = 200 }
        });
        // Remove answers with the removed family, whose id is checked below.
        var removed = await _families.HandleAsync(new ProductFamilyCommand<ProductFamilyRemoveRequest>(
            new ProductFamilyIdentifier(created.Id), new ProductFamilyRemoveRequest()));

        Assert.Equal(("Cloud", "d"), (byId.Name, byId.Description));
        Assert.Equal(created.Id, byHandle.Id);
        Assert.Contains(all.Items, family => family.Id == created.Id);
        Assert.Equal(created.Id, removed.Id);
        // A lookup of a removed id yields null rather than throwing.
        Assert.Null(await _families.HandleAsync(new ProductFamilyGetByIdQuery { Id = created.Id }));
    }

    [Fact]
    public async Task Product_is_created_in_cents_and_found_by_id_and_handle()
    {
        // 2500 cents, which the checks below expect back as 25.00 in currency units.
        var created = await CreateProductAsync(_fixture.Http, 2500);

        var byId = await _products.HandleAsync(new ProductGetByIdQuery { Id = created.Id });
        var byHandle = await _products.HandleAsync(new ProductGetByHandleQuery { Handle = created.Handle });

        // Price is a decimal in currency units: 2500 cents / 100 = 25.00m.
        Assert.Equal(25.00m, byId.Price);
        // Interval is a long, hence 1L in the expected tuple.
        Assert.Equal(("Basic", "month", 1L), (byId.Name, byId.IntervalUnit, byId.Interval));
        Assert.Equal(created.Id, byHandle.Id);
        Assert.Equal(created.ProductFamily.Id, byHandle.ProductFamily.Id);
    }

    [Fact]
    public async Task Product_change_reprices_its_price_point_which_lists_currency_prices_when_asked()
    {
        var product = await CreateProductAsync(_fixture.Http, 2500);

        // Repricing to 3000 cents, which comes back as Price 30.00m.
        var changed = await _products.HandleAsync(new ProductCommand<ProductChangeRequest>(new ProductIdentifier(product.Id),
            new ProductChangeRequest { Name = "Basic", PriceInCents = 3000, Interval = 1, IntervalUnit = "month" }));
        // Read twice: without IncludeCurrencyPrices, CurrencyPrices is null rather than empty,
        // which the assertion at 177 relies on.
        var plain = await _products.HandleAsync(new ProductGetAllPricePointsQuery { Id = product.Id });
        var priced = await _products.HandleAsync(new ProductGetAllPricePointsQuery { Id = product.Id, IncludeCurrencyPrices = true });

        Assert.Equal(30.00m, changed.Price);
        Assert.Equal(3000, Assert.Single(plain.Items).PriceInCents);
        Assert.Null(plain.Items.Single().CurrencyPrices);
        var euro = Assert.Single(Assert.Single(priced.Items).CurrencyPrices);
        Assert.Equal(("EUR", 15.00m), (euro.Currency, euro.Price));
    }

    [Fact]
    public async Task Archived_product_is_listed_only_when_archived_ones_are_asked_for()
    {
        // The fresh family holds only this product, so the default list must come back empty once
        // it is archived.
        var product = await CreateProductAsync(_fixture.Http, 1000);

        var archived = await _products.HandleAsync(new ProductCommand<ProductArchiveRequest>(new ProductIdentifier(product.Id),
            new ProductArchiveRequest()));
        // Without IncludeArchived, archived products are left out of the family's list.
        var listed = await _products.HandleAsync(new ProductGetAllQuery { ProductFamilyId = product.ProductFamily.Id });
        var withArchived = await _products.HandleAsync(new ProductGetAllQuery
        {
            ProductFamilyId = product.ProductFamily.Id, IncludeArchived = true
        });

        Assert.NotNull(archived.ArchivedAt);
        Assert.Empty(listed.Items);
        // With IncludeArchived the same family lists exactly the one archived product.
        Assert.Equal(product.Id, Assert.Single(withArchived.Items).Id);
    }

    [Fact]
    public async Task Component_is_found_by_id_and_handle_with_its_price_points()
    {
        // Family 10 and component 20 are records the service is expected to hold already; no test
        // here creates them.
        var byId = await _components.HandleAsync(new ComponentGetByIdQuery { ProductFamilyId = 10, Id = 20 });
        var byHandle = await _components.HandleAsync(new ComponentGetByHandleQuery { Handle = "seats" });
        // Price points can be read by component id or by handle; the handle form also asks for
        // currency prices.
        var pointsById = await _components.HandleAsync(new ComponentGetAllPricePointsQuery { Id = 20 });
        var pointsByHandle = await _components.HandleAsync(new ComponentGetAllPricePointsQuery
        {
            Handle = "seats", IncludeCurrencyPrices = true
        });

        // The expected default price point 21 and unit price 2.00 belong to the existing component
        // 20.
        Assert.Equal(("Seats", "Add-ons", 2.00m, 21L), (byId.Name, byId.ProductFamilyName, byId.UnitPrice, byId.DefaultPricePointId));
        Assert.Equal(20, byHandle.Id);
        // Prices and CurrencyPrices are nullable, hence the null-forgiving operator before
        // Assert.Single.
        Assert.Equal(2.00m, Assert.Single(Assert.Single(pointsById.Items).Prices!).UnitPrice);
        var euro = Assert.Single(Assert.Single(pointsByHandle.Items).CurrencyPrices!);
        Assert.Equal(("EUR", 1.00m, 22L), (euro.Currency, euro.Price, euro.PriceId));
        // An unknown handle yields null instead of an exception.
        Assert.Null(await _components.HandleAsync(new ComponentGetAllPricePointsQuery { Handle = "no-such-component" }));
    }

    [Fact]
    public async Task Archived_component_is_left_out_of_lists_that_do_not_ask_for_it()
    {
        // Archives component 23 of family 10 in the shared service; nothing here unarchives it, so
        // it stays archived for later tests.
        var archived = await _components.HandleAsync(new ComponentCommand<ComponentArchiveRequest>(
            new ComponentIdentifier(10, 23), new ComponentArchiveRequest()));
        // The default list of family 10 omits the archived 23 and leaves only 20.
        var family = await _components.HandleAsync(new ComponentGetAllQuery { ComponentFamilyId = 10 });
        // With IncludeArchived and no family filter, the list covers every family and includes 23
        // with Archived set.
        var all = await _components.HandleAsync(new ComponentGetAllQuery { IncludeArchived = true });

        Assert.True(archived.Archived);
        Assert.Equal(new[] { 20L }, family.Items.Select(component => component.Id));
        Assert.Contains(all.Items, component => component.Id == 23 && component.Archived);
    }

    [Fact]
    public async Task Coupons_are_found_by_id_and_code_and_listed_by_ids_and_codes()
    {
        // Only this test uses coupons, so the client is made locally rather than in the
        // constructor.
        var coupons = new CouponWebClient(_fixture.Http);

        var byId = await coupons.HandleAsync(new CouponGetByIdQuery { ProductFamilyId = 10, Id = 30 });
        var byCode = await coupons.HandleAsync(new CouponGetByCodeQuery { ProductFamilyId = 10, Code = "HALF" });
        // Of the two codes only HALF matches a coupon (id 31); the unknown NONE is dropped from
        // the result instead of causing an error.
        var byCodes = await coupons.HandleAsync(new CouponGetAllQuery { ProductFamilyId = 10, Codes = new[] { "HALF", "NONE" } });
        // The ids come back in the order 30, 31, which the ordered comparison below requires.
        var byIds = await coupons.HandleAsync(new CouponGetAllQuery { ProductFamilyId = 10, Ids = new[] { 30L, 31L } });

        // Amount and AmountInCents carry the same value in two units: 5.00 and 500.
        Assert.Equal(("WELCOME", 5.00m, 500), (byId.Code, byId.Amount, byId.AmountInCents));
        Assert.Equal(2.50m, Assert.Single(byId.CurrencyPrices).Price);
        Assert.Equal((31L, 50m), (byCode.Id, byCode.Percentage));
        Assert.Equal(new[] { 31L }, byCodes.Items.Select(coupon => coupon.Id));
        Assert.Equal(new[] { 30L, 31L }, byIds.Items.Select(coupon => coupon.Id));
    }

    [Fact]
    public async Task Empty_required_field_throws_ValidationException_before_anything_is_sent()
    {
        // An HttpClient without an address fails any send, so only validation can answer here.
        var unsent = new ProductFamilyWebClient(new HttpClient());

        // An empty Handle fails validation before any request goes out.
        await Assert.ThrowsAsync<ValidationException>(() => unsent.HandleAsync(new ProductFamilyGetByHandleQuery { Handle = "" }));
        // A create request with no Name set fails the same way.
        await Assert.ThrowsAsync<ValidationException>(() => unsent.HandleAsync(
            new ProductFamilyCommand<ProductFamilyCreateRequest>(new ProductFamilyIdentifier(), new ProductFamilyCreateRequest())));
    }

    [Fact]
    public async Task Unknown_id_reads_as_null()
    {
        // 999999 names no product, so the read yields null.
        Assert.Null(await _products.HandleAsync(new ProductGetByIdQuery { Id = 999999 }));
        // Component 20 exists, but not under family 999999, so this also reads as null.
        Assert.Null(await _components.HandleAsync(new ComponentGetByIdQuery { ProductFamilyId = 999999, Id = 20 }));
    }

    [Fact]
    public async Task Wrong_credentials_give_an_HttpRequestException_with_401()
    {
        // Client builds an HttpClient that sends the given key instead of the fixture's usual one.
        var site = new SiteWebClient(_fixture.Client("wrong-key"));

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => site.HandleAsync(new SiteGetQuery()));

        // HttpRequestException.StatusCode carries the HTTP status the client received.
        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
    }

    [Fact]
    public async Task Page_and_per_page_reach_the_service_and_the_result_reports_them()
    {
        var product = await CreateProductAsync(_fixture.Http, 1000);
        // A second product in the same family, created after the first and without a handle.
        var second = await _products.HandleAsync(new ProductCommand<ProductCreateRequest>(new ProductIdentifier(),
            new ProductCreateRequest
            {
                ProductFamilyId = product.ProductFamily.Id, Name = "Pro", PriceInCents = 2000, Interval = 1, IntervalUnit = "month"
            }));

        // With one item per page, page 2 holds the second product, which only works if the service
        // lists products in creation order.
        var page = await _products.HandleAsync(new ProductGetAllQuery
        {
            ProductFamilyId = product.ProductFamily.Id, PageParameters = new PageParametersModel { Page = 2, PageSize = 1 }
        });
        // Without PageParameters the result reports page 1 and 20 per page, and both of the
        // family's products fit on that page.
        var defaults = await _products.HandleAsync(new ProductGetAllQuery { ProductFamilyId = product.ProductFamily.Id });

        Assert.Equal((2, 1), (page.Page, page.PageSize));
        Assert.Equal(second.Id, Assert.Single(page.Items).Id);
        Assert.Equal((1, 20, 2), (defaults.Page, defaults.PageSize, defaults.Items.Count()));
    }
}
