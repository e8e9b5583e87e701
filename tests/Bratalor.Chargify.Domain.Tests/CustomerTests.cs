/*
 * Exercises the customer, payment profile, metadata and metafield web clients against the service
 * reached through the shared fixture's HttpClient. CreateAsync makes a new customer for each test,
 * with a GUID in its email and reference so that lookups by those values can match only that
 * customer. On wraps a metadata request in a command aimed at one customer. Most tests create,
 * read, change and remove in sequence, assert each returned model, and then check that a read
 * after removal yields null. Error cases check the status code on the HttpRequestException the
 * client raises.
 */
using System.Net;
using Bratalor.Chargify.Domain.Common.Models;
using Bratalor.Chargify.Domain.Customer;
using Bratalor.Chargify.Domain.Customer.Commands;
using Bratalor.Chargify.Domain.Customer.Commands.Requests;
using Bratalor.Chargify.Domain.Customer.Models;
using Bratalor.Chargify.Domain.Customer.Queries;
using Bratalor.Chargify.Domain.Metadata;
using Bratalor.Chargify.Domain.Metadata.Commands;
using Bratalor.Chargify.Domain.Metadata.Commands.Requests;
using Bratalor.Chargify.Domain.Metadata.Queries;
using Bratalor.Chargify.Domain.Metafield;
using Bratalor.Chargify.Domain.Metafield.Commands;
using Bratalor.Chargify.Domain.Metafield.Commands.Requests;
using Bratalor.Chargify.Domain.Metafield.Models;
using Bratalor.Chargify.Domain.Metafield.Queries;
using Bratalor.Chargify.Domain.PaymentProfile;
using Bratalor.Chargify.Domain.PaymentProfile.Commands;
using Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests;
using Bratalor.Chargify.Domain.PaymentProfile.Queries;
using Xunit;

namespace Bratalor.Chargify.Domain.Tests;

/// <summary>
/// Same collection as the catalogue tests, so both classes share one fixture and service and do not
/// run in parallel.
/// </summary>
[Collection(StandInCollection.Name)]
public class CustomerTests
{
    private readonly StandInFixture _fixture;
    private readonly CustomerWebClient _customers;
    private readonly PaymentProfileWebClient _profiles;
    private readonly MetadataWebClient _metadata;
    private readonly MetafieldWebClient _metafields;

    public CustomerTests(StandInFixture fixture)
    {
        _fixture = fixture;
        _customers = new CustomerWebClient(fixture.Http);
        _profiles = new PaymentProfileWebClient(fixture.Http);
        _metadata = new MetadataWebClient(fixture.Http);
        _metafields = new MetafieldWebClient(fixture.Http);
    }

    /// <summary>
    /// Organization defaults to "Acme"; the list test passes its own unique value so that search
    /// finds only its two customers.
    /// </summary>
    private Task<CustomerModel> CreateAsync(string organization = "Acme")
    {
        // One GUID feeds both email and reference, so each created customer can be found by either
        // value alone.
        var tag = Guid.NewGuid().ToString("N");
        return _customers.HandleAsync(new CustomerCommand<CustomerCreateRequest>(new CustomerIdentifier(),
            new CustomerCreateRequest
            {
                FirstName = "Ada", LastName = "Lovelace", Email = $"ada.{tag}@example.com", Reference = "ref-" + tag,
                Organization = organization, Address2 = "Floor 2"
            }));
    }

    /// <summary>
    /// The IMetadataRequest constraint lets one helper wrap create, change, remove and their bulk
    /// forms, all aimed at the "customers" resource with the given id.
    /// </summary>
    private static MetadataCommand<T> On<T>(long customerId, T request) where T : IMetadataRequest
    {
        return new MetadataCommand<T>(new MetadataIdentifier { ResourceType = "customers", ResourceId = customerId }, request);
    }

    [Fact]
    public async Task Customer_is_found_by_id_by_reference_and_by_email_in_another_case()
    {
        var created = await CreateAsync();

        var byId = await _customers.HandleAsync(new CustomerGetByIdQuery { Id = created.Id });
        var byReference = await _customers.HandleAsync(new CustomerGetByReferenceQuery { Reference = created.Reference! });
        // Upper-casing the email checks that lookup by email ignores case.
        var byEmail = await _customers.HandleAsync(new CustomerGetByEmailQuery { Email = created.Email.ToUpperInvariant() });

        Assert.Equal(("Ada", "Floor 2"), (byId.FirstName, byId.Address2));
        Assert.Equal(created.Id, byReference.Id);
        Assert.Equal(created.Id, byEmail.Id);
        // Prefixing one character finds nothing, so the email must match in full and a substring
        // is not enough.
        Assert.Null(await _customers.HandleAsync(new CustomerGetByEmailQuery { Email = "x" + created.Email }));
    }

    [Fact]
    public async Task Customer_list_honours_search_text_date_range_and_direction()
    {
        // A unique organization makes the search text match exactly the two customers created
        // below.
        var organization = "Org " + Guid.NewGuid().ToString("N");
        var first = await CreateAsync(organization);
        var second = await CreateAsync(organization);

        // Descending order puts the newer customer first, so second comes before first.
        var newestFirst = await _customers.HandleAsync(new CustomerGetAllQuery { SearchText = organization, Sort = SortEnum.Desc });
        // A start date one day ahead of local time excludes every customer created so far, so the
        // list is empty.
        var future = await _customers.HandleAsync(new CustomerGetAllQuery
        {
            SearchText = organization, DateField = DateFieldEnum.CreatedAt, StartDateTime = DateTime.Now.AddDays(1)
        });

        Assert.Equal(new[] { second.Id, first.Id }, newestFirst.Items.Select(customer => customer.Id));
        Assert.Empty(future.Items);
    }

    [Fact]
    public async Task Customer_is_changed_then_removed()
    {
        var created = await CreateAsync();

        // The change request sets only LastName; FirstName still reads "Ada" afterwards, so fields
        // left unset are not cleared.
        var changed = await _customers.HandleAsync(new CustomerCommand<CustomerChangeRequest>(new CustomerIdentifier(created.Id),
            new CustomerChangeRequest { LastName = "King" }));
        await _customers.HandleAsync(new CustomerCommand<CustomerRemoveRequest>(new CustomerIdentifier(created.Id),
            new CustomerRemoveRequest()));

        Assert.Equal(("Ada", "King"), (changed.FirstName, changed.LastName));
        Assert.Null(await _customers.HandleAsync(new CustomerGetByIdQuery { Id = created.Id }));
    }

    [Fact]
    public async Task Customer_without_email_gives_the_services_422_errors()
    {
        // Leaving out the email makes the service answer 422, and the client raises it with the
        // service's error text in the message.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() => _customers.HandleAsync(
            new CustomerCommand<CustomerCreateRequest>(new CustomerIdentifier(),
                new CustomerCreateRequest { FirstName = "Ada", LastName = "Lovelace" })));

        Assert.Equal(HttpStatusCode.UnprocessableEntity, error.StatusCode);
        Assert.Contains("email: cannot be blank.", error.Message);
    }

    [Fact]
    public async Task Payment_profile_created_from_a_card_keeps_only_the_masked_number()
    {
        var customer = await CreateAsync();

        // The expiry year is two years ahead of today so the card is not already expired when the
        // test runs.
        var created = await _profiles.HandleAsync(new PaymentProfileCommand<PaymentProfileCreateRequest>(
            new PaymentProfileIdentifier(), new PaymentProfileCreateRequest
            {
                CustomerId = customer.Id, FullNumber = "4111111111111111", Cvv = "123", CardType = "visa",
                ExpirationMonth = 12, ExpirationYear = DateTime.Now.Year + 2, BillingAddress2 = "Suite 5"
            }));
        var byId = await _profiles.HandleAsync(new PaymentProfileGetByIdQuery { Id = created.Id });
        var listed = await _profiles.HandleAsync(new PaymentProfileGetAllQuery { CustomerId = customer.Id });

        // Only the masked number comes back, with the last four digits kept and the rest shown as
        // X.
        Assert.Equal(("XXXX-XXXX-XXXX-1111", "visa", "Ada", "Suite 5"),
            (byId.MaskedCardNumber, byId.CardType, byId.FirstName, byId.BillingAddress2));
        Assert.Equal(created.Id, Assert.Single(listed.Items).Id);
    }

    [Fact]
    public async Task Imported_payment_profile_is_changed_then_removed()
    {
        var customer = await CreateAsync();
        // An import sends no full card number, only the last four digits and the vault tokens, and
        // the masked number is built from those four digits.
        var imported = await _profiles.HandleAsync(new PaymentProfileCommand<PaymentProfileImportRequest>(
            new PaymentProfileIdentifier(), new PaymentProfileImportRequest
            {
                CustomerId = customer.Id, CardType = "master", LastFour = "4444", ExpirationMonth = 1, ExpirationYear = 2099,
                CurrentVault = "stripe_connect", VaultToken = "tok_1", CustomerVaultToken = "cus_1"
            }));

        // Changing only billing fields leaves the card's masked number as it was.
        var changed = await _profiles.HandleAsync(new PaymentProfileCommand<PaymentProfileChangeRequest>(
            new PaymentProfileIdentifier(imported.Id), new PaymentProfileChangeRequest { BillingCity = "Boston", BillingAddress2 = "Unit 9" }));
        await _profiles.HandleAsync(new PaymentProfileCommand<PaymentProfileRemoveRequest>(
            new PaymentProfileIdentifier(imported.Id), new PaymentProfileRemoveRequest()));

        Assert.Equal(("XXXX-XXXX-XXXX-4444", "tok_1"), (imported.MaskedCardNumber, imported.VaultToken));
        Assert.Equal(("Boston", "Unit 9", "XXXX-XXXX-XXXX-4444"), (changed.BillingCity, changed.BillingAddress2, changed.MaskedCardNumber));
        Assert.Null(await _profiles.HandleAsync(new PaymentProfileGetByIdQuery { Id = imported.Id }));
    }

    [Fact]
    public async Task Metadata_is_written_one_and_many_at_a_time_and_removed_by_name()
    {
        var customer = await CreateAsync();

        // A bulk create returns one entry for each request, hence the count of 2.
        var bulk = await _metadata.HandleAsync(On(customer.Id, new MetadataBulkCreateRequest
        {
            CreateRequests = new[] { new MetadataCreateRequest { Name = "color", Value = "red" }, new MetadataCreateRequest { Name = "size", Value = "L" } }
        }));
        var one = await _metadata.HandleAsync(On(customer.Id, new MetadataCreateRequest { Name = "tier", Value = "gold" }));
        // A change addressed by name keeps the entry's id and replaces only its value.
        var changed = await _metadata.HandleAsync(On(customer.Id, new MetadataChangeRequest { Name = "tier", Value = "silver" }));
        // A bulk change returns only the entries it changed, here the single "size" entry.
        var bulkChanged = await _metadata.HandleAsync(On(customer.Id, new MetadataBulkChangeRequest
        {
            ChangeRequests = new[] { new MetadataChangeRequest { Name = "size", Value = "XL" } }
        }));
        await _metadata.HandleAsync(On(customer.Id, new MetadataRemoveRequest { Name = "color" }));
        // After "color" is removed, "size=XL" and "tier=silver" remain; sorting the pairs keeps
        // the check independent of the order the service returns them in.
        var afterRemove = await _metadata.HandleAsync(new MetadataGetAllQuery { ResourceType = "customers", ResourceIds = new[] { customer.Id } });
        // Removing the last two names at once leaves the customer with no metadata.
        await _metadata.HandleAsync(On(customer.Id, new MetadataBulkRemoveRequest { Names = new[] { "size", "tier" } }));
        var afterBulkRemove = await _metadata.HandleAsync(new MetadataGetAllQuery { ResourceType = "customers", ResourceIds = new[] { customer.Id } });

        Assert.Equal(2, bulk.Count());
        Assert.Equal(("tier", "gold", customer.Id), (one.Name, one.Value, one.ResourceId!.Value));
        Assert.Equal((one.Id, "silver"), (changed.Id, changed.Value));
        Assert.Equal("XL", Assert.Single(bulkChanged).Value);
        Assert.Equal(new[] { "size=XL", "tier=silver" }, afterRemove.Items.Select(entry => entry.Name + "=" + entry.Value).OrderBy(entry => entry));
        Assert.Empty(afterBulkRemove.Items);
    }

    [Fact]
    public async Task Metadata_on_an_unknown_customer_fails_with_404()
    {
        // Writing metadata for an unknown customer raises a 404 error, while reading an unknown id
        // in the other tests yields null.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() =>
            _metadata.HandleAsync(On(999999, new MetadataCreateRequest { Name = "color", Value = "red" })));

        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task Metafield_is_created_counted_renamed_and_removed()
    {
        // A GUID in the name keeps this field apart from fields other runs left on the "customers"
        // resource type.
        var name = "plan" + Guid.NewGuid().ToString("N");
        // The identifier names only the resource type, with null passed for the second argument;
        // each request then names the field it acts on.
        var identifier = new MetafieldIdentifier("customers", null!);
        var customer = await CreateAsync();
        // A dropdown limited to "a" and "b", visible in CSV only; DataCount starts at 0 because no
        // customer holds a value yet.
        var created = await _metafields.HandleAsync(new MetafieldCommand<MetafieldCreateRequest>(identifier, new MetafieldCreateRequest
        {
            Name = name, Scope = new MetafieldScopeModel { Csv = true }, InputType = "dropdown", Enum = new[] { "a", "b" }
        }));
        // Setting a value under the field's name on one customer makes DataCount read 1 later on.
        await _metadata.HandleAsync(new MetadataCommand<MetadataCreateRequest>(
            new MetadataIdentifier { ResourceType = "customers", ResourceId = customer.Id }, new MetadataCreateRequest { Name = name, Value = "a" }));

        // CurrentName picks the field and Name renames it; the new scope sets only Portal, and Csv
        // reads false afterwards, so the scope is replaced rather than merged.
        var renamed = await _metafields.HandleAsync(new MetafieldCommand<MetafieldChangeRequest>(identifier, new MetafieldChangeRequest
        {
            CurrentName = name, Name = name + "-2", Scope = new MetafieldScopeModel { Portal = true }, InputType = "text"
        }));
        // Lookup by name and a list filtered by name must both return the renamed field, whose id
        // is unchanged.
        var byName = await _metafields.HandleAsync(new MetafieldGetByNameQuery { ResourceType = "customers", Name = name + "-2" });
        var listed = await _metafields.HandleAsync(new MetafieldGetAllQuery { ResourceType = "customers", Name = name + "-2" });
        // Removal is by the new name, since the old one no longer exists.
        await _metafields.HandleAsync(new MetafieldCommand<MetafieldRemoveRequest>(identifier, new MetafieldRemoveRequest { Name = name + "-2" }));

        Assert.Equal(("dropdown", 0L), (created.InputType, created.DataCount));
        Assert.Equal((created.Id, "text", true, false), (renamed.Id, renamed.InputType, renamed.Scope.Portal, renamed.Scope.Csv));
        Assert.Equal((created.Id, 1L), (byName.Id, byName.DataCount));
        Assert.Equal(created.Id, Assert.Single(listed.Items).Id);
        // After the rename the old name yields null, and after removal the new one does too.
        Assert.Null(await _metafields.HandleAsync(new MetafieldGetByNameQuery { ResourceType = "customers", Name = name }));
        Assert.Null(await _metafields.HandleAsync(new MetafieldGetByNameQuery { ResourceType = "customers", Name = name + "-2" }));
    }
}
