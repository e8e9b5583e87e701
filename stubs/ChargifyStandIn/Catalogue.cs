// Part of the plain stand-in for the Chargify billing service (see Program.cs): the site, reason
// codes, product families, products, components and coupons.
using System.Globalization;
using System.Text.Json.Nodes;
using static ChargifyStandIn.Api;

namespace ChargifyStandIn;

public static class Catalogue
{
    /// <summary>
    /// The fields a product shares with its default price point.
    /// </summary>
    private static readonly string[] PriceFields =
    {
        "price_in_cents", "interval", "interval_unit", "trial_price_in_cents", "trial_interval", "trial_interval_unit",
        "trial_type", "initial_charge_in_cents", "initial_charge_after_trial", "expiration_interval",
        "expiration_interval_unit"
    };

    /// <summary>
    /// Every route here reads and writes the in-memory Store it is given, so anything created,
    /// changed or archived lasts only as long as this process runs, unlike the hosted billing
    /// service, which keeps its data.
    /// </summary>
    public static void Map(WebApplication app, Store store)
    {
        Seed(store);

        app.MapGet("/site.json", () => One("site", store.Site));
        app.MapGet("/reason_codes.json", (HttpRequest request) =>
            Many("reason_code", Page(store["reason_codes"].OrderBy(code => Long(code["position"])), request)));

        app.MapGet("/product_families.json", (HttpRequest request) =>
            Many("product_family", Page(store["product_families"], request)));
        app.MapGet("/product_families/lookup.json", (string handle) =>
            Found("product_family", store["product_families"].FirstOrDefault(family => Text(family["handle"]) == handle)));
        app.MapGet("/product_families/{id:long}.json", (long id) =>
            Found("product_family", store.Find("product_families", id)));
        app.MapPost("/product_families.json", async (HttpRequest request) =>
        {
            var family = Part(await Body(request), "product_family");
            if (Missing(family, "name") is { } invalid)
            {
                return invalid;
            }

            family["handle"] ??= Handle(Text(family["name"])!);
            return One("product_family", store.Add("product_families", family), StatusCodes.Status201Created);
        });
        app.MapDelete("/product_families/{id:long}.json", (long id) =>
        {
            var family = store.Find("product_families", id);
            if (family == null)
            {
                return NotFound();
            }

            store["product_families"].Remove(family);
            return One("product_family", family);
        });

        app.MapGet("/products/{id:long}.json", (long id) => Found("product", store.Find("products", id)));
        app.MapGet("/products/handle/{handle}.json", (string handle) =>
            Found("product", store["products"].FirstOrDefault(product => Text(product["handle"]) == handle)));
        app.MapGet("/product_families/{id:long}/products.json", (long id, HttpRequest request) =>
            store.Find("product_families", id) == null
                ? NotFound()
                : Many("product", Page(store["products"].Where(product =>
                    Long(product["product_family"]?["id"]) == id && Shown(product, request, "archived_at")), request)));
        app.MapGet("/products/{id:long}/price_points.json", (long id, HttpRequest request) =>
            store.Find("products", id) == null
                ? NotFound()
                : PricePoints(store, store["product_price_points"].Where(point => Long(point["product_id"]) == id),
                    Query(request, "currency_prices") == "true", request));
        app.MapGet("/products_price_points.json", (HttpRequest request) =>
            PricePoints(store, store["product_price_points"], Query(request, "include") == "currency_prices", request));
        app.MapPost("/product_families/{id:long}/products.json", async (long id, HttpRequest request) =>
        {
            var family = store.Find("product_families", id);
            var product = Part(await Body(request), "product");
            if (family == null)
            {
                return NotFound();
            }

            if (Missing(product, "name", "price_in_cents", "interval_unit") is { } invalid)
            {
                return invalid;
            }

            if (Long(product["interval"]) <= 0)
            {
                return Invalid("interval: must be greater than 0.");
            }

            product["handle"] ??= Handle(Text(product["name"])!);
            product["product_family"] = family.DeepClone();
            product["archived_at"] = null;
            product["version_number"] = 1;
            store.Add("products", product);
            var point = new JsonObject
            {
                ["name"] = "Original", ["handle"] = "original", ["product_id"] = product["id"]!.DeepClone(),
                ["type"] = "default", ["tax_included"] = false, ["use_site_exchange_rate"] = true, ["archived_at"] = null
            };
            CopyPrice(product, point);
            product["product_price_point_id"] = store.Add("product_price_points", point)["id"]!.DeepClone();
            return One("product", product, StatusCodes.Status201Created);
        });
        app.MapPut("/products/{id:long}.json", async (long id, HttpRequest request) =>
        {
            var product = store.Find("products", id);
            if (product == null)
            {
                return NotFound();
            }

            Merge(product, Part(await Body(request), "product"));
            product["updated_at"] = Now();
            product["version_number"] = Long(product["version_number"]) + 1;
            var point = store.Find("product_price_points", Long(product["product_price_point_id"]))!;
            CopyPrice(product, point);
            point["updated_at"] = Now();
            return One("product", product);
        });
        app.MapDelete("/products/{id:long}.json", (long id) =>
        {
            var product = store.Find("products", id);
            if (product == null)
            {
                return NotFound();
            }

            product["archived_at"] = Now();
            return One("product", product);
        });

        app.MapGet("/product_families/{familyId:long}/components/{id:long}.json", (long familyId, long id) =>
            Found("component", FamilyComponent(store, familyId, id)));
        app.MapGet("/components/lookup.json", (string handle) =>
            Found("component", store["components"].FirstOrDefault(component => Text(component["handle"]) == handle)));
        app.MapGet("/product_families/{id:long}/components.json", (long id, HttpRequest request) =>
            store.Find("product_families", id) == null
                ? NotFound()
                : Many("component", Page(store["components"].Where(component =>
                    Long(component["product_family_id"]) == id && Shown(component, request, "archived_at")), request)));
        app.MapGet("/components.json", (HttpRequest request) =>
            Many("component", Page(store["components"].Where(component => Shown(component, request, "archived_at")), request)));
        app.MapGet("/components/{id:long}/price_points.json", (long id, HttpRequest request) =>
            store.Find("components", id) == null
                ? NotFound()
                : PricePoints(store, store["component_price_points"].Where(point => Long(point["component_id"]) == id),
                    Query(request, "currency_prices") == "true", request));
        app.MapGet("/components_price_points.json", (HttpRequest request) =>
            PricePoints(store, store["component_price_points"], Query(request, "include") == "currency_prices", request));
        app.MapDelete("/product_families/{familyId:long}/components/{id:long}.json", (long familyId, long id) =>
        {
            var component = FamilyComponent(store, familyId, id);
            if (component == null)
            {
                return NotFound();
            }

            component["archived"] = true;
            component["archived_at"] = Now();
            return Json(component.DeepClone());
        });

        app.MapGet("/product_families/{familyId:long}/coupons/{id:long}.json", (long familyId, long id, HttpRequest request) =>
            Found("coupon", Coupons(store, familyId, request).FirstOrDefault(coupon => Long(coupon["id"]) == id)));
        app.MapGet("/coupons/find.json", (long product_family_id, string code, HttpRequest request) =>
            Found("coupon", Coupons(store, product_family_id, request).FirstOrDefault(coupon => Text(coupon["code"]) == code)));
        app.MapGet("/product_families/{familyId:long}/coupons.json", (long familyId, HttpRequest request) =>
        {
            var ids = Query(request, "filter[ids]")?.Split(',');
            var codes = Query(request, "filter[codes]")?.Split(',');
            return store.Find("product_families", familyId) == null
                ? NotFound()
                : Many("coupon", Page(Coupons(store, familyId, request).Where(coupon =>
                    (ids == null || ids.Contains(Text(coupon["id"]))) &&
                    (codes == null || codes.Contains(Text(coupon["code"])))), request));
        });
    }

    /// <summary>
    /// The price of a quantity of a component at its default price point: each unit at the unit
    /// price of the tier it falls in.
    /// </summary>
    public static decimal ComponentPrice(Store store, JsonObject component, decimal quantity)
    {
        var point = store.Find("component_price_points", Long(component["default_price_point_id"]));
        return (point?["prices"]?.AsArray() ?? new JsonArray()).Sum(tier =>
        {
            var from = Math.Max(Money(tier!["starting_quantity"]), 1) - 1;
            var to = tier["ending_quantity"] == null ? quantity : Math.Min(quantity, Money(tier["ending_quantity"]));
            return Math.Max(to - from, 0) * Money(tier["unit_price"]);
        });
    }

    /// <summary>
    /// The component with that id, if it belongs to that family.
    /// </summary>
    private static JsonObject? FamilyComponent(Store store, long familyId, long id)
    {
        var component = store.Find("components", id);
        return component != null && Long(component["product_family_id"]) == familyId ? component : null;
    }

    /// <summary>
    /// Whether a list shows the row: archived rows only when the request includes them.
    /// </summary>
    private static bool Shown(JsonObject row, HttpRequest request, string archivedField)
    {
        return row[archivedField] == null || Query(request, "include_archived") == "true";
    }

    private static string Handle(string name)
    {
        return string.Concat(name.ToLowerInvariant().Select(letter => char.IsLetterOrDigit(letter) ? letter : '-'));
    }

    private static void CopyPrice(JsonObject product, JsonObject point)
    {
        foreach (var field in PriceFields.Where(field => product[field] != null))
        {
            point[field] = product[field]!.DeepClone();
        }
    }

    /// <summary>
    /// One currency price a non-primary currency of the site, from the site's exchange rates.
    /// </summary>
    private static IEnumerable<(string Currency, decimal Price)> InCurrencies(Store store, decimal price)
    {
        var rates = store.Site["exchange_rates"]?.AsObject();
        return (store.Site["non_primary_currencies"]?.AsArray() ?? new JsonArray())
            .Select(currency => Text(currency)!)
            .Where(currency => rates?[currency] != null)
            .Select(currency => (currency, Math.Round(price * Money(rates![currency]), 2)));
    }

    private static JsonObject CurrencyPrice(string currency, decimal price) => new()
    {
        ["id"] = null, ["currency"] = currency, ["price"] = price,
        ["formatted_price"] = price.ToString("0.00", CultureInfo.InvariantCulture) + " " + currency
    };

    private static IResult PricePoints(Store store, IEnumerable<JsonObject> points, bool currencyPrices, HttpRequest request)
    {
        var shown = Page(points, request).Select(point => point.DeepClone().AsObject()).ToList();
        foreach (var point in shown.Where(_ => currencyPrices))
        {
            point["currency_prices"] = point["product_id"] != null
                ? new JsonArray(InCurrencies(store, Money(point["price_in_cents"]) / 100).Select(price =>
                {
                    var row = CurrencyPrice(price.Currency, price.Price);
                    row["product_price_point_id"] = point["id"]!.DeepClone();
                    row["role"] = "baseline";
                    return (JsonNode)row;
                }).ToArray())
                : new JsonArray(point["prices"]!.AsArray().SelectMany(tier => InCurrencies(store, Money(tier!["unit_price"]))
                    .Select(price =>
                    {
                        var row = CurrencyPrice(price.Currency, price.Price);
                        row["price_id"] = tier!["id"]!.DeepClone();
                        row["price_point_id"] = point["id"]!.DeepClone();
                        return (JsonNode)row;
                    })).ToArray());
        }

        return Json(new JsonObject { ["price_points"] = new JsonArray(shown.Select(point => (JsonNode)point).ToArray()) });
    }

    /// <summary>
    /// A family's coupons, with their currency prices unless the request turns them off.
    /// </summary>
    private static IEnumerable<JsonObject> Coupons(Store store, long familyId, HttpRequest request)
    {
        return store["coupons"].Where(coupon => Long(coupon["product_family_id"]) == familyId).Select(coupon =>
        {
            var shown = coupon.DeepClone().AsObject();
            if (Query(request, "currency_prices") != "false" && coupon["amount_in_cents"] != null)
            {
                shown["currency_prices"] = new JsonArray(InCurrencies(store, Money(coupon["amount_in_cents"]) / 100)
                    .Select(price => (JsonNode)new JsonObject
                    {
                        ["id"] = null, ["currency"] = price.Currency, ["price"] = price.Price, ["coupon_id"] = coupon["id"]!.DeepClone()
                    }).ToArray());
            }

            return shown;
        });
    }

    /// <summary>
    /// Fills in what the service derives for the seeded components and coupons: the components'
    /// price points become rows of their own, and each component shows its default one's tiers.
    /// </summary>
    private static void Seed(Store store)
    {
        foreach (var component in store["components"])
        {
            var family = store.Find("product_families", Long(component["product_family_id"]));
            component["product_family_name"] = family?["name"]?.DeepClone();
            component["archived"] ??= false;
            component["created_at"] ??= Now();
            component["updated_at"] ??= Now();
            var points = component["price_points"]?.AsArray().Select(point => point!.DeepClone().AsObject()).ToList()
                ?? new List<JsonObject>();
            component.Remove("price_points");
            foreach (var point in points)
            {
                point["component_id"] = component["id"]!.DeepClone();
                point["type"] ??= Flag(point["default"]) ? "default" : "custom";
                point["pricing_scheme"] ??= component["pricing_scheme"]?.DeepClone();
                foreach (var tier in point["prices"]?.AsArray() ?? new JsonArray())
                {
                    tier!["component_id"] = component["id"]!.DeepClone();
                    tier["id"] ??= store.NextId();
                }

                if (point["id"] == null)
                {
                    store.Add("component_price_points", point);
                }
                else
                {
                    point["created_at"] ??= Now();
                    point["updated_at"] ??= Now();
                    store["component_price_points"].Add(point);
                }
            }

            var main = points.FirstOrDefault(point => Flag(point["default"])) ?? points.FirstOrDefault();
            component["price_point_count"] = points.Count;
            component["default_price_point_id"] = main?["id"]?.DeepClone();
            component["default_price_point_name"] = main?["name"]?.DeepClone();
            component["prices"] = new JsonArray((main?["prices"]?.AsArray() ?? new JsonArray()).Select(tier =>
            {
                var price = tier!.DeepClone().AsObject();
                price["price_point_id"] = main!["id"]!.DeepClone();
                price["formatted_unit_price"] = Money(tier["unit_price"]).ToString("0.00", CultureInfo.InvariantCulture);
                return (JsonNode)price;
            }).ToArray());
            component["unit_price"] ??= main?["prices"]?[0]?["unit_price"]?.DeepClone();
        }

        foreach (var coupon in store["coupons"])
        {
            var family = store.Find("product_families", Long(coupon["product_family_id"]));
            coupon["product_family_name"] = family?["name"]?.DeepClone();
            coupon["amount"] ??= coupon["amount_in_cents"] == null ? null : Money(coupon["amount_in_cents"]) / 100;
            coupon["start_date"] ??= Now();
            coupon["created_at"] ??= Now();
            coupon["updated_at"] ??= Now();
        }

        foreach (var code in store["reason_codes"])
        {
            code["created_at"] ??= Now();
            code["updated_at"] ??= Now();
        }
    }
}
