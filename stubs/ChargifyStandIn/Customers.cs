// Part of the plain stand-in for the Chargify billing service (see Program.cs): customers, payment
// profiles, and the metadata and metafields of customers and subscriptions.
using System.Text.Json.Nodes;
using static ChargifyStandIn.Api;

namespace ChargifyStandIn;

public static class Customers
{
    /// <summary>
    /// The resource types that carry metadata, each the name of its own table.
    /// </summary>
    private static readonly string[] ResourceTypes = { "customers", "subscriptions" };

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/customers/{id:long}.json", (long id) => Found("customer", store.Find("customers", id)));
        app.MapGet("/customers/lookup.json", (string reference) =>
            Found("customer", store["customers"].FirstOrDefault(customer => Text(customer["reference"]) == reference)));
        app.MapGet("/customers.json", (HttpRequest request) =>
        {
            var search = Query(request, "q");
            var found = store["customers"].Where(customer => search == null ||
                new[] { "email", "id", "reference", "organization" }.Any(field =>
                    Text(customer[field])?.Contains(search, StringComparison.OrdinalIgnoreCase) == true));
            return Many("customer", Page(Sorted(Dated(found, request), request), request, 50));
        });
        app.MapPost("/customers.json", async (HttpRequest request) =>
        {
            var customer = Part(await Body(request), "customer");
            return Missing(customer, "first_name", "last_name", "email")
                ?? One("customer", store.Add("customers", customer), StatusCodes.Status201Created);
        });
        app.MapPut("/customers/{id:long}.json", async (long id, HttpRequest request) =>
        {
            var customer = store.Find("customers", id);
            if (customer == null)
            {
                return NotFound();
            }

            Merge(customer, Part(await Body(request), "customer"));
            customer["updated_at"] = Now();
            return One("customer", customer);
        });
        app.MapDelete("/customers/{id:long}.json", (long id) =>
        {
            var customer = store.Find("customers", id);
            if (customer == null)
            {
                return NotFound();
            }

            store["customers"].Remove(customer);
            return Results.NoContent();
        });

        app.MapGet("/payment_profiles/{id:long}.json", (long id) =>
            Found("payment_profile", store.Find("payment_profiles", id)));
        app.MapGet("/payment_profiles.json", (long? customer_id, HttpRequest request) =>
            Many("payment_profile", Page(store["payment_profiles"].Where(profile =>
                customer_id == null || Long(profile["customer_id"]) == customer_id), request)));
        app.MapPost("/payment_profiles.json", async (HttpRequest request) =>
        {
            var profile = Part(await Body(request), "payment_profile");
            var customer = store.Find("customers", Long(profile["customer_id"]));
            if (customer == null)
            {
                return Invalid("customer_id: no such customer.");
            }

            return AddProfile(store, customer, profile) ?? One("payment_profile", profile, StatusCodes.Status201Created);
        });
        app.MapPut("/payment_profiles/{id:long}.json", async (long id, HttpRequest request) =>
        {
            var profile = store.Find("payment_profiles", id);
            if (profile == null)
            {
                return NotFound();
            }

            var change = Part(await Body(request), "payment_profile");
            change.Remove("full_number");
            change.Remove("cvv");
            Merge(profile, change);
            profile["updated_at"] = Now();
            return One("payment_profile", profile);
        });
        app.MapDelete("/payment_profiles/{id:long}.json", (long id) =>
        {
            var profile = store.Find("payment_profiles", id);
            if (profile == null)
            {
                return NotFound();
            }

            if (store["subscriptions"].Any(subscription => Long(subscription["payment_profile_id"]) == id))
            {
                return Invalid("This payment profile is in use by a subscription.");
            }

            store["payment_profiles"].Remove(profile);
            return Results.NoContent();
        });

        foreach (var type in ResourceTypes)
        {
            MapMetadata(app, store, type);
        }
    }

    /// <summary>
    /// Stores a customer's card: from its full number, of which only the masked number is kept, or
    /// from a vault token with its last four digits. Gives the 422 answer when it has neither.
    /// </summary>
    public static IResult? AddProfile(Store store, JsonObject customer, JsonObject card)
    {
        var number = new string((Text(card["full_number"]) ?? "").Where(char.IsDigit).ToArray());
        var lastFour = number.Length >= 4 ? number[^4..] : Text(card["last_four"]);
        if (lastFour == null || (number.Length == 0 && card["vault_token"] == null))
        {
            return Invalid("full_number: cannot be blank.");
        }

        card.Remove("full_number");
        card.Remove("cvv");
        card.Remove("last_four");
        card["customer_id"] = customer["id"]!.DeepClone();
        card["masked_card_number"] = "XXXX-XXXX-XXXX-" + lastFour;
        card["first_name"] ??= customer["first_name"]?.DeepClone();
        card["last_name"] ??= customer["last_name"]?.DeepClone();
        // The card is stored as given and is never sent to a payment gateway, with its vault set
        // to bogus unless the request names one, whereas the real service stores a new card
        // through the site's gateway.
        card["current_vault"] ??= "bogus";
        card["payment_type"] = "credit_card";
        if (number == Subscriptions.ThreeDSecureCard)
        {
            card["three_d_secure"] = true;
        }

        store.Add("payment_profiles", card);
        return null;
    }

    /// <summary>
    /// Sets the value of a resource's metadata entry, adding the entry when the name is new.
    /// </summary>
    public static JsonObject WriteMetadata(Store store, string type, long resourceId, string? name, JsonNode? value)
    {
        var row = store["metadata"].FirstOrDefault(entry => Text(entry["resource_type"]) == type &&
                Long(entry["resource_id"]) == resourceId && Text(entry["name"]) == name)
            ?? store.Add("metadata", new JsonObject
            {
                ["resource_type"] = type, ["resource_id"] = resourceId, ["name"] = name, ["deleted_at"] = null
            });
        row["value"] = value?.DeepClone();
        row["updated_at"] = Now();
        return row;
    }

    /// <summary>
    /// Rows whose date field (created_at unless the request names another, which the row may keep
    /// under another name) falls between the request's start and end, given as datetimes or as
    /// whole days.
    /// </summary>
    public static IEnumerable<JsonObject> Dated(IEnumerable<JsonObject> rows, HttpRequest request,
        IReadOnlyDictionary<string, string>? fields = null)
    {
        var field = Query(request, "date_field") ?? "created_at";
        field = fields?.GetValueOrDefault(field) ?? field;
        var start = (Query(request, "start_datetime") ?? Query(request, "start_date")) is { } from
            ? DateTimeOffset.Parse(from)
            : DateTimeOffset.MinValue;
        var end = Query(request, "end_datetime") is { } to ? DateTimeOffset.Parse(to)
            : Query(request, "end_date") is { } day ? DateTimeOffset.Parse(day).AddDays(1).AddTicks(-1)
            : DateTimeOffset.MaxValue;
        return rows.Where(row => Text(row[field]) is { } date && DateTimeOffset.Parse(date) >= start && DateTimeOffset.Parse(date) <= end);
    }

    /// <summary>
    /// Oldest first, or newest first when the request's direction is desc.
    /// </summary>
    public static IEnumerable<JsonObject> Sorted(IEnumerable<JsonObject> rows, HttpRequest request)
    {
        return Query(request, "direction") == "desc" ? rows.Reverse() : rows;
    }

    private static void MapMetadata(WebApplication app, Store store, string type)
    {
        var metadata = store["metadata"];
        var metafields = store["metafields"];
        JsonArray Write(long resourceId, IEnumerable<JsonNode?> entries) => new(entries.OfType<JsonObject>()
            .Select(entry => (JsonNode)Shown(WriteMetadata(store, type, resourceId, Text(entry["name"]), entry["value"])))
            .ToArray());

        app.MapGet($"/{type}/metadata.json", (HttpRequest request) =>
        {
            var ids = request.Query["resource_ids[]"].Select(id => long.Parse(id!)).ToList();
            var found = Dated(metadata.Where(entry => Text(entry["resource_type"]) == type &&
                (ids.Count == 0 || ids.Contains(Long(entry["resource_id"])))), request).ToList();
            return Json(new JsonObject
            {
                ["total_count"] = found.Count,
                ["metadata"] = new JsonArray(Page(found, request).Select(row => (JsonNode)Shown(row)).ToArray())
            });
        });
        app.MapPost($"/{type}/{{id:long}}/metadata.json", async (long id, HttpRequest request) =>
            store.Find(type, id) == null
                ? NotFound()
                : Json(Write(id, (await Body(request))["metadata"]?.AsArray() ?? new JsonArray())));
        app.MapPut($"/{type}/{{id:long}}/metadata.json", async (long id, HttpRequest request) =>
            store.Find(type, id) == null ? NotFound() : Json(Write(id, new[] { (await Body(request))["metadata"] })));
        app.MapDelete($"/{type}/{{id:long}}/metadata.json", (long id, HttpRequest request) =>
        {
            if (store.Find(type, id) == null)
            {
                return NotFound();
            }

            var names = request.Query["names[]"].Concat(request.Query["name"]).ToList();
            metadata.RemoveAll(entry => Text(entry["resource_type"]) == type && Long(entry["resource_id"]) == id &&
                names.Contains(Text(entry["name"])));
            return Results.Ok();
        });

        JsonObject Counted(JsonObject metafield)
        {
            var shown = Shown(metafield);
            shown["data_count"] = metadata.Count(entry =>
                Text(entry["resource_type"]) == type && Text(entry["name"]) == Text(metafield["name"]));
            return shown;
        }

        JsonObject? Named(string? name) => metafields.FirstOrDefault(metafield =>
            Text(metafield["resource_type"]) == type && Text(metafield["name"]) == name);

        app.MapGet($"/{type}/metafields.json", (string? name, HttpRequest request) =>
        {
            var found = metafields.Where(metafield =>
                Text(metafield["resource_type"]) == type && (name == null || Text(metafield["name"]) == name)).ToList();
            return Json(new JsonObject
            {
                ["total_count"] = found.Count,
                ["metafields"] = new JsonArray(Page(found, request).Select(row => (JsonNode)Counted(row)).ToArray())
            });
        });
        app.MapPost($"/{type}/metafields.json", async (HttpRequest request) =>
        {
            var metafield = Part(await Body(request), "metafields");
            if (Missing(metafield, "name") is { } invalid)
            {
                return invalid;
            }

            if (Named(Text(metafield["name"])) != null)
            {
                return Invalid("name: has already been taken.");
            }

            metafield["resource_type"] = type;
            metafield["input_type"] ??= "text";
            return Json(new JsonArray(Counted(store.Add("metafields", metafield))));
        });
        app.MapPut($"/{type}/metafields.json", async (HttpRequest request) =>
        {
            var change = Part(await Body(request), "metafields");
            var currentName = Text(change["current_name"]);
            var metafield = Named(currentName);
            if (metafield == null)
            {
                return NotFound();
            }

            change.Remove("current_name");
            Merge(metafield, change);
            foreach (var entry in metadata.Where(entry => Text(entry["resource_type"]) == type && Text(entry["name"]) == currentName))
            {
                entry["name"] = metafield["name"]!.DeepClone();
            }

            return Json(new JsonArray(Counted(metafield)));
        });
        app.MapDelete($"/{type}/metafields.json", (string name) =>
        {
            var metafield = Named(name);
            if (metafield == null)
            {
                return NotFound();
            }

            metafields.Remove(metafield);
            metadata.RemoveAll(entry => Text(entry["resource_type"]) == type && Text(entry["name"]) == name);
            return Results.Ok();
        });
    }

    /// <summary>
    /// A metadata entry or metafield as the service shows it, without the type it is kept under.
    /// </summary>
    private static JsonObject Shown(JsonObject entry)
    {
        var shown = entry.DeepClone().AsObject();
        shown.Remove("resource_type");
        return shown;
    }
}
