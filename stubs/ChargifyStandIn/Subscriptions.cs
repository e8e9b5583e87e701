// Part of the plain stand-in for the Chargify billing service (see Program.cs): subscriptions, their
// components and allocations, balances, the gateway's answers, and transactions.
using System.Globalization;
using System.Text.Json.Nodes;
using static ChargifyStandIn.Api;

namespace ChargifyStandIn;

/// <summary>
/// Serves the subscription routes over the in-memory Store: each handler finds rows by id, checks
/// them, then edits the stored JsonObject in place, so later calls see the change. Money moves
/// through Record, which appends a transaction and shifts balance_in_cents, and Charge, which
/// records a charge and, when the subscription has a saved payment profile, a payment that brings
/// the balance back down. Signup, reactivation, allocations and previews price their lines with
/// Lines and Renewal from the catalogue's component prices. Declined gives the card's answer at
/// signup and reactivation. Subscriptions are answered through Shown, which clones the row and
/// attaches the current customer, product and card.
/// </summary>
public static class Subscriptions
{
    /// <summary>
    /// The gateways' 3-D Secure test card: charging it needs the customer to authenticate first.
    /// </summary>
    public const string ThreeDSecureCard = "4000002760003184";

    /// <summary>
    /// Date and sort fields of the list query, by the subscription field each one reads.
    /// </summary>
    private static readonly Dictionary<string, string> Fields = new()
    {
        ["current_period_starts_at"] = "current_period_started_at", ["signup_date"] = "activated_at",
        ["period_start"] = "current_period_started_at", ["period_end"] = "current_period_ends_at",
        ["next_assessment"] = "next_assessment_at"
    };

    public static void Map(WebApplication app, Store store)
    {
        IResult Show(JsonObject? subscription, int status = StatusCodes.Status200OK) =>
            subscription == null ? NotFound() : One("subscription", Shown(store, subscription), status);

        app.MapGet("/subscriptions/{id:long}.json", (long id) => Show(store.Find("subscriptions", id)));
        app.MapGet("/subscriptions/lookup.json", (string reference) =>
            Show(store["subscriptions"].FirstOrDefault(subscription => Text(subscription["reference"]) == reference)));
        app.MapGet("/subscriptions.json", (HttpRequest request) =>
        {
            var state = Query(request, "state");
            var product = Query(request, "product");
            var pricePoint = Query(request, "product_price_point_id");
            var metadata = request.Query.Where(parameter => parameter.Key.StartsWith("metadata[") && parameter.Key.EndsWith(']'))
                .Select(parameter => (Name: parameter.Key[9..^1], Value: parameter.Value.ToString())).ToList();
            var found = Customers.Dated(store["subscriptions"], request, Fields).Where(subscription =>
                (state == null || Text(subscription["state"]) == state) &&
                (product == null || Text(subscription["product_id"]) == product) &&
                (pricePoint == null || Text(subscription["product_price_point_id"]) == pricePoint) &&
                metadata.All(wanted => store["metadata"].Any(entry => Text(entry["resource_type"]) == "subscriptions" &&
                    Long(entry["resource_id"]) == Long(subscription["id"]) && Text(entry["name"]) == wanted.Name &&
                    Text(entry["value"]) == wanted.Value)));
            if (Query(request, "sort") is { } sort)
            {
                found = found.OrderBy(subscription => Text(subscription[Fields.GetValueOrDefault(sort) ?? sort]), StringComparer.Ordinal);
            }

            return Many("subscription", Page(Customers.Sorted(found, request), request).Select(row => Shown(store, row)));
        });
        app.MapGet("/customers/{id:long}/subscriptions.json", (long id) =>
            store.Find("customers", id) == null
                ? NotFound()
                : Many("subscription", store["subscriptions"].Where(subscription => Long(subscription["customer_id"]) == id)
                    .Select(subscription => Shown(store, subscription))));
        app.MapGet("/subscriptions/{id:long}/components.json", (long id) =>
            store.Find("subscriptions", id) == null
                ? NotFound()
                : Many("component", store["subscription_components"].Where(row => Long(row["subscription_id"]) == id)
                    .Select(row => SubscriptionComponent(store, row))));
        app.MapGet("/subscriptions/{id:long}/components/{componentId:long}/allocations.json", (long id, long componentId) =>
            store.Find("subscriptions", id) == null || store.Find("components", componentId) == null
                ? NotFound()
                : Many("allocation", store["allocations"].Where(allocation =>
                    Long(allocation["subscription_id"]) == id && Long(allocation["component_id"]) == componentId).Reverse()));

        app.MapPost("/subscriptions.json", async (HttpRequest request) =>
            Signup(store, request, Part(await Body(request), "subscription"), false));
        app.MapPost("/subscriptions/preview.json", async (HttpRequest request) =>
            Signup(store, request, Part(await Body(request), "subscription"), true));

        app.MapPost("/subscriptions/{id:long}/payment_profiles/{profileId:long}/change_payment_profile.json", (long id, long profileId) =>
        {
            var subscription = store.Find("subscriptions", id);
            var profile = store.Find("payment_profiles", profileId);
            if (subscription == null || profile == null)
            {
                return NotFound();
            }

            if (Long(profile["customer_id"]) != Long(subscription["customer_id"]))
            {
                return Invalid("The payment profile does not belong to the subscription's customer.");
            }

            subscription["payment_profile_id"] = profileId;
            subscription["updated_at"] = Now();
            return One("payment_profile", profile);
        });
        app.MapDelete("/subscriptions/{id:long}/payment_profiles/{profileId:long}.json", (long id, long profileId) =>
        {
            var subscription = store.Find("subscriptions", id);
            var profile = store.Find("payment_profiles", profileId);
            if (subscription == null || profile == null || Long(profile["customer_id"]) != Long(subscription["customer_id"]))
            {
                return NotFound();
            }

            store["payment_profiles"].Remove(profile);
            foreach (var user in store["subscriptions"].Where(user => Long(user["payment_profile_id"]) == profileId))
            {
                user["payment_profile_id"] = null;
            }

            return Results.NoContent();
        });
        app.MapPut("/subscriptions/{id:long}.json", async (long id, HttpRequest request) =>
        {
            var subscription = store.Find("subscriptions", id);
            if (subscription == null)
            {
                return NotFound();
            }

            var change = Part(await Body(request), "subscription");
            if (Text(change["payment_collection_method"]) is { } method)
            {
                if (method is not ("automatic" or "remittance" or "prepaid"))
                {
                    return Invalid("payment_collection_method: must be automatic, remittance or prepaid.");
                }

                subscription["payment_collection_method"] = method;
            }

            if (change["next_billing_at"] is { } next)
            {
                subscription["next_assessment_at"] = Stamp(DateTimeOffset.Parse(Text(next)!));
                subscription["current_period_ends_at"] = subscription["next_assessment_at"]!.DeepClone();
            }

            subscription["updated_at"] = Now();
            return Show(subscription);
        });

        app.MapPost("/subscriptions/{id:long}/hold.json", (long id) =>
        {
            var subscription = store.Find("subscriptions", id);
            if (subscription == null || Text(subscription["state"]) != "active")
            {
                return subscription == null ? NotFound() : Invalid("Only an active subscription can be put on hold.");
            }

            Move(subscription, "on_hold");
            subscription["on_hold_at"] = Now();
            return Show(subscription);
        });
        app.MapPut("/subscriptions/{id:long}/reactivate.json", (long id, HttpRequest request) =>
        {
            var subscription = store.Find("subscriptions", id);
            if (subscription == null || Text(subscription["state"]) == "active")
            {
                return subscription == null ? NotFound() : Invalid("The subscription is already active.");
            }

            if (Declined(request, store.Find("payment_profiles", Long(subscription["payment_profile_id"]))) is { } declined)
            {
                return declined;
            }

            Move(subscription, "active");
            foreach (var field in new[] { "on_hold_at", "canceled_at", "delayed_cancel_at", "scheduled_cancellation_at" })
            {
                subscription[field] = null;
            }

            subscription["cancel_at_end_of_period"] = false;
            var product = store.Find("products", Long(subscription["product_id"]))!;
            var start = DateTimeOffset.Now;
            StartPeriod(subscription, product, start);
            // Reactivation does not check the card's state in this stub beyond Declined: Charge
            // takes the payment whenever a payment profile is on file, with no gateway behind it.
            Charge(store, subscription, Total(Renewal(store, subscription)),
                "Reactivation: " + Text(product["name"]));
            return Show(subscription);
        });
        app.MapDelete("/subscriptions/{id:long}.json", (long id, HttpRequest request) => Cancel(store, id, request, subscription =>
        {
            Move(subscription, "canceled");
            subscription["canceled_at"] = Now();
            subscription["cancellation_method"] = "merchant_api";
            return Show(subscription);
        }));
        app.MapPost("/subscriptions/{id:long}/delayed_cancel.json", (long id, HttpRequest request) => Cancel(store, id, request, subscription =>
        {
            subscription["cancel_at_end_of_period"] = true;
            subscription["delayed_cancel_at"] = subscription["current_period_ends_at"]?.DeepClone();
            subscription["scheduled_cancellation_at"] = subscription["current_period_ends_at"]?.DeepClone();
            return Json(new JsonObject { ["message"] = "This subscription will be canceled at the end of its period." });
        }));
        app.MapDelete("/subscriptions/{id:long}/delayed_cancel.json", (long id) =>
        {
            var subscription = store.Find("subscriptions", id);
            if (subscription == null)
            {
                return NotFound();
            }

            subscription["cancel_at_end_of_period"] = false;
            subscription["delayed_cancel_at"] = null;
            subscription["scheduled_cancellation_at"] = null;
            return Json(new JsonObject { ["message"] = "The delayed cancellation has been removed." });
        });

        app.MapPost("/subscriptions/{id:long}/prepayments.json", async (long id, HttpRequest request) =>
            await Balance(store, id, request, "prepayment", "prepayment_balance_in_cents", "payment", 1));
        app.MapPost("/subscriptions/{id:long}/service_credits.json", async (long id, HttpRequest request) =>
            await Balance(store, id, request, "service_credit", "credit_balance_in_cents", "credit", 1));
        app.MapPost("/subscriptions/{id:long}/service_credit_deductions.json", async (long id, HttpRequest request) =>
            await Balance(store, id, request, "deduction", "credit_balance_in_cents", "adjustment", -1));

        app.MapPost("/subscriptions/{id:long}/components/{componentId:long}/allocations.json", async (long id, long componentId, HttpRequest request) =>
        {
            var subscription = store.Find("subscriptions", id);
            var component = store.Find("components", componentId);
            var input = Part(await Body(request), "allocation");
            if (subscription == null || component == null)
            {
                return NotFound();
            }

            if (Missing(input, "quantity") is { } invalid)
            {
                return invalid;
            }

            var (allocation, amount) = Allocation(store, subscription, component, input);
            var row = store["subscription_components"].FirstOrDefault(row =>
                Long(row["subscription_id"]) == id && Long(row["component_id"]) == componentId);
            if (row == null)
            {
                row = store.Add("subscription_components", new JsonObject
                {
                    ["subscription_id"] = id, ["component_id"] = componentId, ["enabled"] = true,
                    ["price_point_id"] = component["default_price_point_id"]?.DeepClone()
                });
            }

            row["allocated_quantity"] = allocation["quantity"]!.DeepClone();
            row["updated_at"] = Now();
            allocation["timestamp"] = Now();
            allocation["initiate_dunning"] = false;
            allocation["payment"] = null;
            var memo = $"{Text(component["name"])}: {Text(allocation["previous_quantity"])} to {Text(allocation["quantity"])}";
            if (amount < 0)
            {
                subscription["credit_balance_in_cents"] = Long(subscription["credit_balance_in_cents"]) - amount;
                Record(store, subscription, "credit", -amount, memo, 0);
            }
            else if (amount > 0 && Flag(allocation["accrue_charge"]))
            {
                Record(store, subscription, "charge", amount, memo, amount);
            }
            else if (amount > 0 && Charge(store, subscription, amount, memo) is var paymentId && paymentId != 0)
            {
                allocation["payment"] = new JsonObject
                {
                    ["id"] = paymentId, ["amount_in_cents"] = amount, ["success"] = true, ["memo"] = "Payment for: " + memo
                };
            }

            subscription["current_billing_amount_in_cents"] = Total(Renewal(store, subscription));
            return One("allocation", store.Add("allocations", allocation));
        });
        app.MapPost("/subscriptions/{id:long}/allocations/preview.json", async (long id, HttpRequest request) =>
        {
            var subscription = store.Find("subscriptions", id);
            if (subscription == null)
            {
                return NotFound();
            }

            var allocations = new JsonArray();
            var lines = new JsonArray();
            foreach (var input in ((await Body(request))["allocations"]?.AsArray() ?? new JsonArray()).OfType<JsonObject>())
            {
                var component = store.Find("components", Long(input["component_id"]));
                if (component == null)
                {
                    return Invalid($"component_id: {Text(input["component_id"])} is not a component.");
                }

                var (allocation, amount) = Allocation(store, subscription, component, input);
                allocations.Add(allocation);
                lines.Add(new JsonObject
                {
                    ["direction"] = amount < 0 ? "downgrade" : "upgrade", ["transaction_type"] = amount < 0 ? "credit" : "charge",
                    ["kind"] = "component_proration", ["amount_in_cents"] = Math.Abs(amount), ["taxable_amount_in_cents"] = 0,
                    ["discount_amount_in_cents"] = 0, ["memo"] = Text(component["name"]),
                    ["component_id"] = component["id"]!.DeepClone(), ["component_handle"] = component["handle"]?.DeepClone()
                });
            }

            var total = allocations.Sum(allocation => Long(allocation!["amount_in_cents"]));
            // The preview's totals are the plain sum of the allocation amounts, and tax and
            // discount stay 0 here, while the service works out tax for sites that have it set up.
            return One("allocation_preview", new JsonObject
            {
                ["start_date"] = Now(), ["end_date"] = subscription["current_period_ends_at"]?.DeepClone(), ["period_type"] = "prorated",
                ["subtotal_in_cents"] = total, ["total_in_cents"] = total, ["total_discount_in_cents"] = 0, ["total_tax_in_cents"] = 0,
                ["existing_balance_in_cents"] = Long(subscription["balance_in_cents"]),
                ["accrue_charge"] = allocations.Any(allocation => Flag(allocation!["accrue_charge"])),
                ["line_items"] = lines, ["allocations"] = allocations
            });
        });
        app.MapPost("/subscriptions/{id:long}/renewals/preview.json", (long id) =>
        {
            var subscription = store.Find("subscriptions", id);
            if (subscription == null)
            {
                return NotFound();
            }

            var lines = Renewal(store, subscription);
            var total = Total(lines);
            // Tax is fixed at 0 and uncalculated_taxes at false in this stub, whereas the service
            // adds the site's configured taxes to a renewal preview.
            return One("renewal_preview", new JsonObject
            {
                ["next_assessment_at"] = subscription["next_assessment_at"]?.DeepClone(), ["subtotal_in_cents"] = total,
                ["total_tax_in_cents"] = 0, ["total_discount_in_cents"] = 0, ["total_in_cents"] = total,
                ["existing_balance_in_cents"] = Long(subscription["balance_in_cents"]),
                ["total_amount_due_in_cents"] = total + Long(subscription["balance_in_cents"]), ["uncalculated_taxes"] = false,
                ["line_items"] = new JsonArray(lines.Select(line => (JsonNode)line).ToArray())
            });
        });

        app.MapGet("/transactions.json", (HttpRequest request) =>
        {
            var kinds = request.Query["kinds[]"].ToList();
            var since = Query(request, "since_date") is { } from ? DateTime.Parse(from, CultureInfo.InvariantCulture) : DateTime.MinValue;
            var until = Query(request, "until_date") is { } to ? DateTime.Parse(to, CultureInfo.InvariantCulture) : DateTime.MaxValue;
            return Many("transaction", Page(store["transactions"].Where(transaction =>
                (kinds.Count == 0 || kinds.Contains(Text(transaction["transaction_type"]))) &&
                DateTimeOffset.Parse(Text(transaction["created_at"])!).Date is var day && day >= since && day <= until), request));
        });
    }

    /// <summary>
    /// Records a transaction on the subscription and moves its balance by balanceChange.
    /// </summary>
    public static JsonObject Record(Store store, JsonObject subscription, string type, long amountInCents, string memo,
        long balanceChange)
    {
        var starting = Long(subscription["balance_in_cents"]);
        subscription["balance_in_cents"] = starting + balanceChange;
        var card = store.Find("payment_profiles", Long(subscription["payment_profile_id"]));
        // Every transaction here reports success true, gateway_used "bogus" and exchange_rate 1,
        // whatever the site or card, while the service reports the site's real gateway and marks
        // failed payments with success false.
        return store.Add("transactions", new JsonObject
        {
            ["subscription_id"] = subscription["id"]!.DeepClone(), ["customer_id"] = subscription["customer_id"]!.DeepClone(),
            ["product_id"] = subscription["product_id"]!.DeepClone(), ["type"] = char.ToUpperInvariant(type[0]) + type[1..],
            ["transaction_type"] = type, ["kind"] = type, ["success"] = true, ["amount_in_cents"] = amountInCents, ["memo"] = memo,
            ["starting_balance_in_cents"] = starting, ["ending_balance_in_cents"] = starting + balanceChange,
            ["currency"] = store.Site["currency"]?.DeepClone(), ["exchange_rate"] = 1, ["gateway_used"] = "bogus",
            ["card_number"] = card?["masked_card_number"]?.DeepClone(), ["card_type"] = card?["card_type"]?.DeepClone()
        });
    }

    /// <summary>
    /// Charges an amount to the subscription and, where it has a card, takes the payment for it;
    /// gives the payment's transaction id, or 0 when the amount stays on the balance.
    /// </summary>
    public static long Charge(Store store, JsonObject subscription, long amountInCents, string memo)
    {
        Record(store, subscription, "charge", amountInCents, memo, amountInCents);
        if (amountInCents <= 0 || store.Find("payment_profiles", Long(subscription["payment_profile_id"])) == null)
        {
            return 0;
        }

        subscription["total_revenue_in_cents"] = Long(subscription["total_revenue_in_cents"]) + amountInCents;
        return Long(Record(store, subscription, "payment", amountInCents, "Payment for: " + memo, -amountInCents)["id"]);
    }

    /// <summary>
    /// The subscription as the service shows it, with its customer, product and card as they are now.
    /// </summary>
    public static JsonObject Shown(Store store, JsonObject subscription)
    {
        var shown = subscription.DeepClone().AsObject();
        shown["customer"] = store.Find("customers", Long(subscription["customer_id"]))?.DeepClone();
        shown["product"] = store.Find("products", Long(subscription["product_id"]))?.DeepClone();
        shown["credit_card"] = store.Find("payment_profiles", Long(subscription["payment_profile_id"]))?.DeepClone();
        return shown;
    }

    /// <summary>
    /// Creates a subscription, or with preview only prices its first two periods and stores nothing.
    /// </summary>
    private static IResult Signup(Store store, HttpRequest request, JsonObject input, bool preview)
    {
        var product = input["product_id"] != null
            ? store.Find("products", Long(input["product_id"]))
            : store["products"].FirstOrDefault(product => Text(product["handle"]) == Text(input["product_handle"]));
        var customer = input["customer_id"] != null
            ? store.Find("customers", Long(input["customer_id"]))
            : store["customers"].FirstOrDefault(customer =>
                input["customer_reference"] != null && Text(customer["reference"]) == Text(input["customer_reference"]));
        var attributes = input["customer_attributes"] as JsonObject;
        var card = input["credit_card_attributes"] as JsonObject;
        var profile = store.Find("payment_profiles", Long(input["payment_profile_id"]));
        var components = (input["components"]?.AsArray() ?? new JsonArray()).OfType<JsonObject>()
            .Select(row => (Row: row, Component: store.Find("components", Long(row["component_id"])))).ToList();
        var codes = (input["coupon_codes"]?.AsArray() ?? new JsonArray()).Select(code => Text(code)).ToList();
        var coupons = store["coupons"].Where(coupon => codes.Contains(Text(coupon["code"]))).ToList();
        if (product == null)
        {
            return Invalid("product: must name an existing product by product_id or product_handle.");
        }

        if (customer == null && (attributes == null || input["customer_id"] != null || input["customer_reference"] != null))
        {
            return Invalid("customer: must name an existing customer, or give customer_attributes.");
        }

        var invalid = (customer == null ? Missing(attributes!, "first_name", "last_name", "email") : null)
            ?? (profile == null && card != null ? Missing(card, "full_number") : null)
            ?? (components.FirstOrDefault(row => row.Component == null) is { Row: not null } unknown
                ? Invalid($"components: {Text(unknown.Row["component_id"])} is not a component.")
                : null)
            ?? (coupons.Count < codes.Count ? Invalid("coupon_codes: every code must be an existing coupon.") : null);
        if (invalid != null)
        {
            return invalid;
        }

        var quantities = components.Select(row => (row.Component!, Money(row.Row["allocated_quantity"]))).ToList();
        var start = DateTimeOffset.Now;
        var end = PeriodEnd(product, start);
        var lines = Lines(store, product, quantities, coupons);
        if (preview)
        {
            var next = Lines(store, product, quantities, coupons.Where(coupon => Flag(coupon["recurring"])));
            return One("subscription_preview", new JsonObject
            {
                ["current_billing_manifest"] = Manifest(lines, start, end),
                ["next_billing_manifest"] = Manifest(next, end, PeriodEnd(product, end))
            });
        }

        if (Declined(request, profile ?? card) is { } declined)
        {
            return declined;
        }

        customer ??= store.Add("customers", attributes!.DeepClone().AsObject());
        if (profile == null && card != null)
        {
            profile = card.DeepClone().AsObject();
            Customers.AddProfile(store, customer, profile);
        }

        var subscription = store.Add("subscriptions", new JsonObject
        {
            ["state"] = "active", ["customer_id"] = customer["id"]!.DeepClone(), ["product_id"] = product["id"]!.DeepClone(),
            ["payment_profile_id"] = profile?["id"]?.DeepClone(), ["reference"] = input["reference"]?.DeepClone(),
            ["currency"] = store.Site["currency"]?.DeepClone(),
            ["payment_collection_method"] = input["payment_collection_method"]?.DeepClone() ?? "automatic",
            ["payment_type"] = profile == null ? null : "credit_card",
            ["product_price_in_cents"] = Long(product["price_in_cents"]),
            ["product_price_point_id"] = Long(product["product_price_point_id"]),
            ["product_version_number"] = Long(product["version_number"]), ["balance_in_cents"] = 0,
            ["credit_balance_in_cents"] = 0, ["prepayment_balance_in_cents"] = 0, ["total_revenue_in_cents"] = 0,
            ["coupon_code"] = coupons.FirstOrDefault()?["code"]?.DeepClone(), ["cancel_at_end_of_period"] = false,
            ["activated_at"] = Stamp(start)
        });
        StartPeriod(subscription, product, start);
        if (input["next_billing_at"] != null)
        {
            subscription["next_assessment_at"] = Stamp(DateTimeOffset.Parse(Text(input["next_billing_at"])!));
        }

        foreach (var (component, quantity) in quantities)
        {
            store.Add("subscription_components", new JsonObject
            {
                ["subscription_id"] = subscription["id"]!.DeepClone(), ["component_id"] = component["id"]!.DeepClone(),
                ["allocated_quantity"] = quantity, ["enabled"] = true,
                ["price_point_id"] = component["default_price_point_id"]?.DeepClone()
            });
        }

        foreach (var (name, value) in input["metafields"]?.AsObject() ?? new JsonObject())
        {
            Customers.WriteMetadata(store, "subscriptions", Long(subscription["id"]), name, value);
        }

        var total = Total(lines);
        subscription["signup_payment_id"] = Charge(store, subscription, total, "Signup: " + Text(product["name"]));
        subscription["signup_revenue"] = (total / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        subscription["current_billing_amount_in_cents"] = Total(Renewal(store, subscription));
        return One("subscription", Shown(store, subscription), StatusCodes.Status201Created);
    }

    /// <summary>
    /// The gateway's answer to charging a card: 402 when its expiry has passed, 422 with an action
    /// link for the 3-D Secure test card, null when the charge goes through.
    /// </summary>
    private static IResult? Declined(HttpRequest request, JsonObject? card)
    {
        if (card == null)
        {
            return null;
        }

        var (year, month) = (Long(card["expiration_year"]), Long(card["expiration_month"]));
        // In this stub a card is declined only for a passed expiry or the fixed 3-D Secure test
        // number or flag; the service instead relays whatever the site's payment gateway answers.
        if (year != 0 && (year < DateTime.Now.Year || (year == DateTime.Now.Year && month < DateTime.Now.Month)))
        {
            return Json(new JsonObject { ["errors"] = new JsonArray("Your card has expired.") }, StatusCodes.Status402PaymentRequired);
        }

        if (Text(card["full_number"]) != ThreeDSecureCard && !Flag(card["three_d_secure"]))
        {
            return null;
        }

        var paymentId = "pay_" + Guid.NewGuid().ToString("N");
        return Json(new JsonObject
        {
            ["action_link"] = $"{request.Scheme}://{request.Host}/3d-secure/checkout/{paymentId}",
            ["gateway_payment_id"] = paymentId, ["description"] = "This card requires 3D secure authentication.",
            ["errors"] = new JsonArray("Your card requires authentication.")
        }, StatusCodes.Status422UnprocessableEntity);
    }

    /// <summary>
    /// What changing a component to the input's quantity costs: the price of the new quantity less
    /// that of the current one, nothing when the scheme for that direction is none.
    /// </summary>
    private static (JsonObject Allocation, long AmountInCents) Allocation(Store store, JsonObject subscription,
        JsonObject component, JsonObject input)
    {
        var row = store["subscription_components"].FirstOrDefault(row =>
            Long(row["subscription_id"]) == Long(subscription["id"]) && Long(row["component_id"]) == Long(component["id"]));
        var previous = Money(row?["allocated_quantity"]);
        var quantity = Money(input["quantity"]);
        var upgrade = Text(input["upgrade_charge"]) ?? "prorated";
        var downgrade = Text(input["downgrade_credit"]) ?? "prorated";
        // The amount is the full price difference between the two quantities, with no scaling by
        // the time left in the period, and any scheme other than "none" is treated alike. The
        // service prorates the "prorated" scheme by the remaining part of the period and charges
        // the whole difference only for "full".
        var amount = Cents(Catalogue.ComponentPrice(store, component, quantity) - Catalogue.ComponentPrice(store, component, previous));
        if ((amount > 0 ? upgrade : downgrade) == "none")
        {
            amount = 0;
        }

        var pricePoint = row?["price_point_id"] ?? component["default_price_point_id"];
        return (new JsonObject
        {
            ["component_id"] = component["id"]!.DeepClone(), ["subscription_id"] = subscription["id"]!.DeepClone(),
            ["quantity"] = quantity, ["previous_quantity"] = previous, ["memo"] = input["memo"]?.DeepClone(),
            ["proration_upgrade_scheme"] = upgrade, ["proration_downgrade_scheme"] = downgrade,
            ["price_point_id"] = pricePoint?.DeepClone(), ["previous_price_point_id"] = pricePoint?.DeepClone(),
            ["accrue_charge"] = Flag(input["accrue_charge"]), ["upgrade_charge"] = upgrade, ["downgrade_credit"] = downgrade,
            ["amount_in_cents"] = amount
        }, amount);
    }

    /// <summary>
    /// Prepayments, service credits and their deductions: a positive amount in dollars moves the
    /// balance kept in field by sign times its cents, and leaves a transaction.
    /// </summary>
    private static async Task<IResult> Balance(Store store, long id, HttpRequest request, string root, string field,
        string transactionType, int sign)
    {
        var subscription = store.Find("subscriptions", id);
        var input = Part(await Body(request), root);
        if (subscription == null)
        {
            return NotFound();
        }

        var amount = Cents(Money(input["amount"]));
        if (amount <= 0 || Long(subscription[field]) + sign * amount < 0)
        {
            return Invalid("amount: must be greater than 0 and at most the balance it is taken from.");
        }

        subscription[field] = Long(subscription[field]) + sign * amount;
        var transaction = Record(store, subscription, transactionType, amount, Text(input["memo"]) ?? root, 0);
        return sign < 0
            ? Results.Created()
            : One(root, new JsonObject
            {
                ["id"] = transaction["id"]!.DeepClone(), ["subscription_id"] = id, ["amount_in_cents"] = amount,
                ["ending_balance_in_cents"] = Long(subscription[field]), ["memo"] = input["memo"]?.DeepClone()
            }, StatusCodes.Status201Created);
    }

    /// <summary>
    /// The lines a period bills: the product, each component's quantity at its price, and each
    /// coupon's discount off what those add up to.
    /// </summary>
    private static List<JsonObject> Lines(Store store, JsonObject product, IEnumerable<(JsonObject Component, decimal Quantity)> components,
        IEnumerable<JsonObject> coupons)
    {
        JsonObject Line(string type, string kind, long amount, string memo, JsonObject? component) => new()
        {
            ["transaction_type"] = type, ["kind"] = kind, ["amount_in_cents"] = amount, ["memo"] = memo,
            ["discount_amount_in_cents"] = 0, ["taxable_amount_in_cents"] = 0, ["product_id"] = product["id"]!.DeepClone(),
            ["product_handle"] = product["handle"]?.DeepClone(), ["product_name"] = product["name"]?.DeepClone(),
            ["component_id"] = component?["id"]?.DeepClone(), ["component_handle"] = component?["handle"]?.DeepClone(),
            ["component_name"] = component?["name"]?.DeepClone()
        };

        var lines = new List<JsonObject> { Line("charge", "baseline", Long(product["price_in_cents"]), Text(product["name"])!, null) };
        lines.AddRange(components.Where(row => row.Quantity > 0).Select(row => Line("charge", "component",
            Cents(Catalogue.ComponentPrice(store, row.Component, row.Quantity)),
            $"{Text(row.Component["name"])}: {row.Quantity.ToString(CultureInfo.InvariantCulture)}", row.Component)));
        var subtotal = Total(lines);
        lines.AddRange(coupons.Select(coupon => Line("adjustment", "coupon", -(coupon["percentage"] != null
            ? Cents(subtotal * Money(coupon["percentage"]) / 10000)
            : Math.Min(Long(coupon["amount_in_cents"]), subtotal)), "Coupon: " + Text(coupon["code"]), null)));
        return lines;
    }

    /// <summary>
    /// What the subscription's next renewal bills: its product and its components' quantities.
    /// </summary>
    private static List<JsonObject> Renewal(Store store, JsonObject subscription)
    {
        var components = store["subscription_components"].Where(row => Long(row["subscription_id"]) == Long(subscription["id"]))
            .Select(row => (store.Find("components", Long(row["component_id"]))!, Money(row["allocated_quantity"])));
        return Lines(store, store.Find("products", Long(subscription["product_id"]))!, components, Enumerable.Empty<JsonObject>());
    }

    private static JsonObject Manifest(List<JsonObject> lines, DateTimeOffset start, DateTimeOffset end)
    {
        var charges = Total(lines.Where(line => Text(line["transaction_type"]) == "charge"));
        var total = Total(lines);
        return new JsonObject
        {
            ["line_items"] = new JsonArray(lines.Select(line => (JsonNode)line.DeepClone()).ToArray()),
            ["subtotal_in_cents"] = charges, ["total_discount_in_cents"] = charges - total, ["total_tax_in_cents"] = 0,
            ["total_in_cents"] = total, ["start_date"] = Stamp(start), ["end_date"] = Stamp(end), ["period_type"] = "recurring",
            ["existing_balance_in_cents"] = 0
        };
    }

    /// <summary>
    /// A component as one subscription has it: its quantity and price point beside the
    /// component's own fields.
    /// </summary>
    private static JsonObject SubscriptionComponent(Store store, JsonObject row)
    {
        var component = store.Find("components", Long(row["component_id"]))!;
        var point = store.Find("component_price_points", Long(row["price_point_id"]));
        var family = store.Find("product_families", Long(component["product_family_id"]));
        return new JsonObject
        {
            ["id"] = row["id"]!.DeepClone(), ["component_id"] = row["component_id"]!.DeepClone(),
            ["subscription_id"] = row["subscription_id"]!.DeepClone(), ["allocated_quantity"] = row["allocated_quantity"]?.DeepClone(),
            ["enabled"] = Flag(row["enabled"]), ["name"] = component["name"]?.DeepClone(), ["kind"] = component["kind"]?.DeepClone(),
            ["unit_name"] = component["unit_name"]?.DeepClone(), ["pricing_scheme"] = component["pricing_scheme"]?.DeepClone(),
            ["price_point_id"] = row["price_point_id"]?.DeepClone(), ["price_point_handle"] = point?["handle"]?.DeepClone(),
            ["price_point_type"] = point?["type"]?.DeepClone(), ["price_point_name"] = point?["name"]?.DeepClone(),
            ["unit_balance"] = 0, ["created_at"] = row["created_at"]?.DeepClone(), ["updated_at"] = row["updated_at"]?.DeepClone(),
            ["component_handle"] = component["handle"]?.DeepClone(), ["archived_at"] = component["archived_at"]?.DeepClone(),
            ["currency"] = store.Site["currency"]?.DeepClone(), ["recurring"] = Flag(component["recurring"]),
            ["product_family_handle"] = family?["handle"]?.DeepClone(), ["description"] = component["description"]?.DeepClone(),
            ["allow_fractional_quantities"] = Flag(component["allow_fractional_quantities"])
        };
    }

    /// <summary>
    /// What canceling now and at the end of the period share: the subscription must exist, a
    /// reason code given must be one of the site's, and the message and reason are kept.
    /// </summary>
    private static async Task<IResult> Cancel(Store store, long id, HttpRequest request, Func<JsonObject, IResult> cancel)
    {
        var subscription = store.Find("subscriptions", id);
        var reasons = Part(await Body(request), "subscription");
        if (subscription == null)
        {
            return NotFound();
        }

        if (reasons["reason_code"] != null && !store["reason_codes"].Any(code => Text(code["code"]) == Text(reasons["reason_code"])))
        {
            return Invalid("reason_code: is not one of the site's reason codes.");
        }

        subscription["cancellation_message"] = reasons["cancellation_message"]?.DeepClone();
        subscription["reason_code"] = reasons["reason_code"]?.DeepClone();
        return cancel(subscription);
    }

    private static void Move(JsonObject subscription, string state)
    {
        subscription["previous_state"] = subscription["state"]!.DeepClone();
        subscription["state"] = state;
        subscription["updated_at"] = Now();
    }

    private static void StartPeriod(JsonObject subscription, JsonObject product, DateTimeOffset start)
    {
        subscription["current_period_started_at"] = Stamp(start);
        subscription["current_period_ends_at"] = Stamp(PeriodEnd(product, start));
        subscription["next_assessment_at"] = subscription["current_period_ends_at"]!.DeepClone();
    }

    private static long Total(IEnumerable<JsonObject> lines) => lines.Sum(line => Long(line["amount_in_cents"]));

    private static DateTimeOffset PeriodEnd(JsonObject product, DateTimeOffset start)
    {
        var interval = (int)Math.Max(Long(product["interval"]), 1);
        return Text(product["interval_unit"]) == "day" ? start.AddDays(interval) : start.AddMonths(interval);
    }
}
