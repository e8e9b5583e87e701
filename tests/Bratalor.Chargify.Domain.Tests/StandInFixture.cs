/*
 * Runs the StandIn web application inside the test process for a whole xUnit collection.
 * InitializeAsync writes the seed JSON to a temporary file, starts the app with the API key and
 * seed path as command-line arguments, and only then builds the shared HttpClient, since the
 * client needs the bound address. DisposeAsync stops the app before deleting the file.
 * StandInCollection ties the fixture to the collection name that both test classes use, so they
 * all share one running service.
 */
using System.Net.Http.Headers;
using System.Text;
using ChargifyStandIn;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Bratalor.Chargify.Domain.Tests;

/// <summary>
/// Starts the billing service's stand-in in this process on a free loopback port, with a seed of
/// its own, and hands out HttpClients configured as a caller of the library configures them.
/// </summary>
public sealed class StandInFixture : IAsyncLifetime
{
    /// <summary>
    /// This key is passed to the app at start and also encoded into the Basic credentials of Http,
    /// so the two values match.
    /// </summary>
    public const string ApiKey = "test-key";

    /// <summary>
    /// Tests depend on these seeded ids and prices: component 20 at 2.00 per seat, coupon WELCOME
    /// at 500 cents off, HALF at 50 percent, and reason code price.
    /// </summary>
    private const string Seed = """
        {
          "site": { "id": 1, "name": "Test Site", "subdomain": "test", "currency": "USD", "seller_id": 1,
                    "non_primary_currencies": ["EUR"], "exchange_rates": { "EUR": 0.5 } },
          "product_families": [ { "id": 10, "name": "Add-ons", "handle": "add-ons" } ],
          "components": [
            { "id": 20, "product_family_id": 10, "name": "Seats", "handle": "seats", "kind": "quantity_based_component",
              "unit_name": "seat", "pricing_scheme": "per_unit",
              "price_points": [ { "id": 21, "name": "Standard", "default": true,
                                  "prices": [ { "id": 22, "starting_quantity": 1, "unit_price": 2.00 } ] } ] },
            { "id": 23, "product_family_id": 10, "name": "Legacy", "handle": "legacy", "kind": "quantity_based_component",
              "pricing_scheme": "per_unit",
              "price_points": [ { "id": 24, "name": "Old", "default": true,
                                  "prices": [ { "id": 25, "starting_quantity": 1, "unit_price": 1.00 } ] } ] }
          ],
          "coupons": [
            { "id": 30, "product_family_id": 10, "name": "Welcome", "code": "WELCOME", "amount_in_cents": 500 },
            { "id": 31, "product_family_id": 10, "name": "Half", "code": "HALF", "percentage": 50 }
          ],
          "reason_codes": [
            { "id": 41, "code": "other", "description": "Another reason", "position": 2 },
            { "id": 40, "code": "price", "description": "Too expensive", "position": 1 }
          ]
        }
        """;

    private WebApplication _app = null!;
    private string _seedPath = null!;

    public HttpClient Http { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        _seedPath = Path.GetTempFileName();
        await File.WriteAllTextAsync(_seedPath, Seed);
        // Port 0 lets the operating system choose a free port, and the bound address is read back
        // from Urls once the app has started.
        _app = StandIn.Create(new[] { "--urls", "http://127.0.0.1:0", "--api-key", ApiKey, "--seed", _seedPath });
        await _app.StartAsync();
        Http = Client(ApiKey);
    }

    public HttpClient Client(string apiKey)
    {
        // The trailing slash makes relative paths such as subscriptions.json resolve under the
        // base address instead of replacing its last segment.
        var client = new HttpClient { BaseAddress = new Uri(_app.Urls.First() + "/") };
        // The Basic credentials are the API key as the user name and x as the password.
        client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(apiKey + ":x")));
        return client;
    }

    public async Task DisposeAsync()
    {
        await _app.DisposeAsync();
        File.Delete(_seedPath);
    }
}

[CollectionDefinition(Name)]
public class StandInCollection : ICollectionFixture<StandInFixture>
{
    public const string Name = "stand-in";
}
