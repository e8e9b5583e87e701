// Part of the plain stand-in for the Chargify billing service (see Program.cs): invoices, their
// payments, refunds and events, and credit notes.
using System.Globalization;
using System.Text.Json.Nodes;
using static ChargifyStandIn.Api;

namespace ChargifyStandIn;

/// <summary>
/// Registers the routes for invoices, invoice events and credit notes, all working on rows of the
/// shared Store. Creating, paying, refunding, voiding and reopening an invoice change the stored
/// invoice in place and, through Pay, Void, Status and Event, add subscription transactions, credit
/// notes and invoice_events rows, each event holding a copy of the invoice as it stands at that
/// moment.
/// </summary>
public static class Invoices
{
    /// <summary>
    /// The collections an invoice or credit note carries; lists show each only when asked.
    /// </summary>
    private static readonly string[] Collections =
        { "line_items", "discounts", "taxes", "credits", "payments", "refunds", "custom_fields", "applications" };

    public static void Map(WebApplication app, Store store)
    {
        JsonObject? Find(string uid) => store["invoices"].FirstOrDefault(invoice => Text(invoice["uid"]) == uid);

        app.MapGet("/invoices/{uid}.json", (string uid) => Find(uid) is { } invoice ? Json(Shown(invoice)) : NotFound());
        app.MapGet("/invoices.json", (HttpRequest request) =>
        {
            var status = Query(request, "status");
            var subscriptionId = Query(request, "subscription_id");
            var groupUid = Query(request, "subscription_group_uid");
            var found = Customers.Dated(store["invoices"], request).Where(invoice =>
                (status == null || Text(invoice["status"]) == status) &&
                (subscriptionId == null || Text(invoice["subscription_id"]) == subscriptionId) &&
                (groupUid == null || Text(invoice["subscription_group_uid"]) == groupUid));
            return Listed("invoices", Page(Customers.Sorted(found, request), request), request);
        });
        app.MapGet("/invoices/events.json", (HttpRequest request) =>
        {
            var types = Query(request, "event_types")?.Split(',');
            var sinceId = long.Parse(Query(request, "since_id") ?? "0", CultureInfo.InvariantCulture);
            var sinceDate = Query(request, "since_date") is { } day ? DateTimeOffset.Parse(day) : DateTimeOffset.MinValue;
            var uid = Query(request, "invoice_uid");
            var withStatus = Query(request, "with_change_invoice_status") == "true";
            var found = store["invoice_events"].Where(change =>
                (types == null || types.Contains(Text(change["event_type"]))) &&
                (withStatus || Text(change["event_type"]) != "change_invoice_status") &&
                Long(change["id"]) > sinceId && DateTimeOffset.Parse(Text(change["timestamp"])!) >= sinceDate &&
                (uid == null || Text(change["invoice_uid"]) == uid)).ToList();
            var perPage = int.Parse(Query(request, "per_page") ?? "100", CultureInfo.InvariantCulture);
            return Json(new JsonObject
            {
                ["events"] = new JsonArray(Page(found, request, 100).Select(change => (JsonNode)Shown(change)).ToArray()),
                ["page"] = int.Parse(Query(request, "page") ?? "1", CultureInfo.InvariantCulture), ["per_page"] = perPage,
                ["total_pages"] = (found.Count + perPage - 1) / perPage
            });
        });

        app.MapPost("/subscriptions/{id:long}/invoices.json", async (long id, HttpRequest request) =>
        {
            var subscription = store.Find("subscriptions", id);
            var input = Part(await Body(request), "invoice");
            if (subscription == null)
            {
                return NotFound();
            }

            var lines = (input["line_items"]?.AsArray() ?? new JsonArray()).OfType<JsonObject>().ToList();
            if (lines.Count == 0 || lines.Any(line => Missing(line, "title") != null))
            {
                return Invalid("line_items: at least one line, each with a title, is needed.");
            }

            var customer = store.Find("customers", Long(subscription["customer_id"]));
            var product = store.Find("products", Long(subscription["product_id"]));
            var issued = Text(input["issue_date"]) ?? Today();
            var items = lines.Select(line =>
            {
                var subtotal = Money(line["quantity"]) * Money(line["unit_price"]);
                return new JsonObject
                {
                    ["uid"] = Uid("li"), ["title"] = line["title"]!.DeepClone(), ["description"] = line["title"]!.DeepClone(),
                    ["quantity"] = Money(line["quantity"]), ["unit_price"] = Money(line["unit_price"]), ["subtotal_amount"] = subtotal,
                    ["discount_amount"] = 0, ["tax_amount"] = 0, ["total_amount"] = subtotal, ["tiered_unit_price"] = false,
                    ["period_range_start"] = line["period_range_start"]?.DeepClone() ?? issued,
                    ["period_range_end"] = line["period_range_end"]?.DeepClone() ?? issued,
                    ["product_id"] = product?["id"]?.DeepClone()
                };
            }).ToList();
            var total = items.Sum(item => Money(item["total_amount"]));
            var sequence = store["invoices"].Count + 1;
            var invoice = store.Add("invoices", new JsonObject
            {
                ["uid"] = Uid("inv"), ["number"] = sequence.ToString(CultureInfo.InvariantCulture), ["sequence_number"] = sequence,
                ["site_id"] = store.Site["id"]?.DeepClone(), ["customer_id"] = subscription["customer_id"]!.DeepClone(),
                ["subscription_id"] = id, ["status"] = "open", ["issue_date"] = issued,
                ["due_date"] = DateTime.Parse(issued, CultureInfo.InvariantCulture).AddDays(Long(input["net_terms"]))
                    .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                ["paid_date"] = null, ["collection_method"] = subscription["payment_collection_method"]?.DeepClone(),
                ["payment_instructions"] = input["payment_instructions"]?.DeepClone(), ["memo"] = input["memo"]?.DeepClone(),
                ["currency"] = store.Site["currency"]?.DeepClone(), ["consolidation_level"] = "none",
                ["product_name"] = product?["name"]?.DeepClone(), ["product_family_name"] = product?["product_family"]?["name"]?.DeepClone(),
                ["seller"] = new JsonObject
                {
                    ["name"] = store.Site["name"]?.DeepClone(), ["address"] = Address(input["seller_address"]), ["phone"] = null
                },
                ["customer"] = Payer(customer), ["billing_address"] = Address(input["billing_address"]) ?? Address(customer),
                ["shipping_address"] = Address(input["shipping_address"]) ?? Address(customer),
                ["line_items"] = new JsonArray(items.Select(item => (JsonNode)item).ToArray()), ["discounts"] = new JsonArray(),
                ["taxes"] = new JsonArray(), ["credits"] = new JsonArray(), ["payments"] = new JsonArray(), ["refunds"] = new JsonArray(),
                ["custom_fields"] = new JsonArray(), ["subtotal_amount"] = total, ["discount_amount"] = 0, ["tax_amount"] = 0,
                ["total_amount"] = total, ["credit_amount"] = 0, ["refund_amount"] = 0, ["paid_amount"] = 0, ["due_amount"] = total
            });
            Subscriptions.Record(store, subscription, "charge", Cents(total), "Invoice " + sequence, Cents(total));
            Event(store, invoice, "issue_invoice", new JsonObject { ["due_amount"] = total, ["total_amount"] = total });
            return One("invoice", Shown(invoice), StatusCodes.Status201Created);
        });

        app.MapPost("/invoices/{uid}/payments.json", async (string uid, HttpRequest request) =>
        {
            var invoice = Find(uid);
            var body = await Body(request);
            if (invoice == null)
            {
                return NotFound();
            }

            var payment = Part(body, "payment");
            var type = Text(body["type"]) ?? "external";
            var amount = Money(payment["amount"]);
            if (Text(invoice["status"]) != "open" || amount <= 0 || amount > Money(invoice["due_amount"]))
            {
                return Invalid("amount: an open invoice takes a payment greater than 0 and at most its due amount.");
            }

            var subscription = store.Find("subscriptions", Long(invoice["subscription_id"]))!;
            var balance = type == "prepayment" ? "prepayment_balance_in_cents" : type == "service_credit" ? "credit_balance_in_cents" : null;
            if (balance != null && Long(subscription[balance]) < Cents(amount))
            {
                return Invalid($"amount: the subscription's {type} balance is too small.");
            }

            if (balance != null)
            {
                subscription[balance] = Long(subscription[balance]) - Cents(amount);
            }

            Pay(store, invoice, amount, Text(payment["memo"]), Text(payment["method"]) ?? type, Text(payment["details"]), type == "prepayment");
            return Json(Shown(invoice));
        });
        app.MapPost("/subscriptions/{id:long}/payments.json", async (long id, HttpRequest request) =>
        {
            var subscription = store.Find("subscriptions", id);
            var payment = Part(await Body(request), "payment");
            if (subscription == null)
            {
                return NotFound();
            }

            var remaining = Money(payment["amount"]);
            if (remaining <= 0)
            {
                return Invalid("amount: must be greater than 0.");
            }

            var paid = new JsonArray();
            var open = store["invoices"].Where(invoice => Long(invoice["subscription_id"]) == id && Text(invoice["status"]) == "open")
                .OrderBy(invoice => Text(invoice["issue_date"]), StringComparer.Ordinal).ThenBy(invoice => Long(invoice["id"])).ToList();
            foreach (var invoice in open.TakeWhile(_ => remaining > 0))
            {
                var applied = Math.Min(remaining, Money(invoice["due_amount"]));
                Pay(store, invoice, applied, Text(payment["memo"]), Text(payment["payment_method"]) ?? "other",
                    Text(payment["payment_details"]), false);
                remaining -= applied;
                paid.Add(new JsonObject
                {
                    ["invoice_id"] = invoice["uid"]!.DeepClone(), ["status"] = invoice["status"]!.DeepClone(),
                    ["due_amount"] = invoice["due_amount"]!.DeepClone(), ["paid_amount"] = applied
                });
            }

            JsonObject? prepayment = null;
            if (remaining > 0)
            {
                subscription["prepayment_balance_in_cents"] = Long(subscription["prepayment_balance_in_cents"]) + Cents(remaining);
                var transaction = Subscriptions.Record(store, subscription, "payment", Cents(remaining), "Prepayment", 0);
                prepayment = new JsonObject
                {
                    ["id"] = transaction["id"]!.DeepClone(), ["subscription_id"] = id, ["amount_in_cents"] = Cents(remaining)
                };
            }

            return Json(new JsonObject { ["paid_invoices"] = paid, ["prepayment"] = prepayment });
        });

        app.MapPost("/invoices/{uid}/refunds.json", async (string uid, HttpRequest request) =>
        {
            var invoice = Find(uid);
            var refund = Part(await Body(request), "refund");
            if (invoice == null)
            {
                return NotFound();
            }

            var paymentId = Long(refund["payment_id"]);
            var payment = invoice["payments"]!.AsArray().FirstOrDefault(payment => Long(payment!["transaction_id"]) == paymentId);
            var refunded = invoice["refunds"]!.AsArray().Where(done => Long(done!["payment_id"]) == paymentId)
                .Sum(done => Money(done!["applied_amount"]));
            var amount = Money(refund["amount"]);
            if (payment == null || amount <= 0 || amount > Money(payment["applied_amount"]) - refunded)
            {
                return Invalid("amount: a refund needs a payment of this invoice, and at most what is left of it.");
            }

            var subscription = store.Find("subscriptions", Long(invoice["subscription_id"]))!;
            var memo = Text(refund["memo"]) ?? "Refund";
            var transaction = Subscriptions.Record(store, subscription, "refund", Cents(amount), memo, 0);
            var row = new JsonObject
            {
                ["transaction_id"] = transaction["id"]!.DeepClone(), ["payment_id"] = paymentId, ["memo"] = memo,
                ["original_amount"] = amount, ["applied_amount"] = amount, ["transaction_time"] = Now(),
                ["gateway_transaction_id"] = Uid("gw")
            };
            invoice["refunds"]!.AsArray().Add(row);
            invoice["refund_amount"] = Money(invoice["refund_amount"]) + amount;
            invoice["updated_at"] = Now();
            var note = CreditNote(store, invoice, amount, memo, row);
            Event(store, invoice, "refund_invoice", new JsonObject
            {
                ["refund_amount"] = amount, ["payment_id"] = paymentId, ["memo"] = memo, ["credit_note_uid"] = note["uid"]!.DeepClone()
            });
            return (Flag(refund["void_invoice"]) ? Void(store, invoice, memo) : null) ?? Json(Shown(invoice));
        });
        app.MapPost("/invoices/{uid}/void.json", async (string uid, HttpRequest request) =>
        {
            var invoice = Find(uid);
            var reason = Text(Part(await Body(request), "void")["reason"]);
            return invoice == null ? NotFound() : Void(store, invoice, reason) ?? Json(Shown(invoice));
        });
        app.MapPost("/invoices/{uid}/reopen.json", (string uid) =>
        {
            var invoice = Find(uid);
            if (invoice == null || Text(invoice["status"]) != "voided")
            {
                return invoice == null ? NotFound() : Invalid("Only a voided invoice can be reopened.");
            }

            invoice["due_amount"] = Money(invoice["total_amount"]) - Money(invoice["paid_amount"]);
            Status(store, invoice, Money(invoice["due_amount"]) > 0 ? "open" : "paid");
            return Json(Shown(invoice));
        });
        app.MapPost("/invoices/{uid}/deliveries.json", async (string uid, HttpRequest request) =>
        {
            var invoice = Find(uid);
            var delivery = await Body(request);
            if (invoice == null)
            {
                return NotFound();
            }

            var recipients = new[] { "recipient_emails", "cc_recipient_emails", "bcc_recipient_emails" }
                .SelectMany(field => delivery[field]?.AsArray() ?? new JsonArray()).Select(Text).ToList();
            if (recipients.Any(email => email?.Contains('@') != true))
            {
                return Invalid("recipient_emails: every recipient needs an email address.");
            }

            // The delivery is only recorded on the invoice with its send time and no email goes
            // out, whereas the real service emails the invoice to these recipients.
            delivery["sent_at"] = Now();
            invoice["deliveries"] ??= new JsonArray();
            invoice["deliveries"]!.AsArray().Add(delivery);
            return Results.NoContent();
        });
        app.MapPost("/invoices/{uid}/customer_information/preview.json", (string uid) =>
        {
            var invoice = Find(uid);
            if (invoice == null)
            {
                return NotFound();
            }

            JsonObject Change(string field, JsonNode? after) =>
                new() { ["before"] = invoice[field]?.DeepClone(), ["after"] = after ?? invoice[field]?.DeepClone() };

            var customer = store.Find("customers", Long(invoice["customer_id"]));
            return One("changes", new JsonObject
            {
                ["payer"] = Change("customer", Payer(customer)), ["billing_address"] = Change("billing_address", Address(customer)),
                ["shipping_address"] = Change("shipping_address", Address(customer)), ["custom_fields"] = Change("custom_fields", null)
            });
        });
        app.MapPut("/invoices/{uid}/customer_information.json", (string uid) =>
        {
            var invoice = Find(uid);
            var customer = invoice == null ? null : store.Find("customers", Long(invoice["customer_id"]));
            if (invoice == null || customer == null)
            {
                return NotFound();
            }

            invoice["customer"] = Payer(customer);
            invoice["billing_address"] = Address(customer);
            invoice["shipping_address"] = Address(customer);
            invoice["updated_at"] = Now();
            return Json(Shown(invoice));
        });

        app.MapGet("/credit_notes/{uid}.json", (string uid) =>
            store["credit_notes"].FirstOrDefault(note => Text(note["uid"]) == uid) is { } note ? Json(Shown(note)) : NotFound());
        app.MapGet("/credit_notes.json", (long? subscription_id, HttpRequest request) =>
            Listed("credit_notes", Page(store["credit_notes"].Where(note =>
                subscription_id == null || Long(note["subscription_id"]) == subscription_id), request), request));
    }

    /// <summary>
    /// Applies a payment: the paid amount grows, the due amount drops, a payment transaction and
    /// an event are left, and the invoice is paid once nothing is due.
    /// </summary>
    private static void Pay(Store store, JsonObject invoice, decimal amount, string? memo, string method, string? details,
        bool prepayment)
    {
        var subscription = store.Find("subscriptions", Long(invoice["subscription_id"]))!;
        memo ??= "Payment for invoice " + Text(invoice["number"]);
        var transaction = Subscriptions.Record(store, subscription, "payment", Cents(amount), memo, -Cents(amount));
        invoice["payments"]!.AsArray().Add(new JsonObject
        {
            ["uid"] = Uid("pmt"), ["transaction_id"] = transaction["id"]!.DeepClone(), ["transaction_time"] = Now(),
            ["memo"] = memo, ["original_amount"] = amount, ["applied_amount"] = amount, ["prepayment"] = prepayment,
            ["payment_method"] = new JsonObject { ["type"] = method, ["kind"] = method, ["details"] = details, ["memo"] = memo },
            ["gateway_used"] = "bogus", ["gateway_transaction_id"] = Uid("gw")
        });
        invoice["paid_amount"] = Money(invoice["paid_amount"]) + amount;
        invoice["due_amount"] = Money(invoice["total_amount"]) - Money(invoice["paid_amount"]);
        invoice["updated_at"] = Now();
        Event(store, invoice, "apply_payment", new JsonObject
        {
            ["memo"] = memo, ["applied_amount"] = amount, ["transaction_id"] = transaction["id"]!.DeepClone()
        });
        if (Money(invoice["due_amount"]) == 0)
        {
            invoice["paid_date"] = Today();
            Status(store, invoice, "paid");
        }
    }

    /// <summary>
    /// Voids the invoice; what its payments left after refunds comes back as a credit note. An
    /// invoice already voided gives the service's 422.
    /// </summary>
    private static IResult? Void(Store store, JsonObject invoice, string? reason)
    {
        if (Text(invoice["status"]) == "voided")
        {
            return Invalid("The invoice is already voided.");
        }

        var credit = Money(invoice["paid_amount"]) - Money(invoice["refund_amount"]);
        if (credit > 0)
        {
            CreditNote(store, invoice, credit, reason, null);
        }

        invoice["due_amount"] = 0;
        Event(store, invoice, "void_invoice", new JsonObject { ["reason"] = reason });
        Status(store, invoice, "voided");
        return null;
    }

    private static void Status(Store store, JsonObject invoice, string status)
    {
        var from = Text(invoice["status"]);
        invoice["status"] = status;
        invoice["updated_at"] = Now();
        Event(store, invoice, "change_invoice_status", new JsonObject { ["from_status"] = from, ["to_status"] = status });
    }

    private static void Event(Store store, JsonObject invoice, string type, JsonObject data)
    {
        store.Add("invoice_events", new JsonObject
        {
            ["event_type"] = type, ["event_data"] = data, ["timestamp"] = Now(), ["invoice_uid"] = invoice["uid"]!.DeepClone(),
            ["invoice"] = Shown(invoice)
        });
    }

    /// <summary>
    /// A credit note of the amount back from the invoice, applied at once.
    /// </summary>
    private static JsonObject CreditNote(Store store, JsonObject invoice, decimal amount, string? memo, JsonObject? refund)
    {
        var sequence = store["credit_notes"].Count + 1;
        var note = new JsonObject
        {
            ["uid"] = Uid("cn"), ["number"] = "CN-" + sequence, ["sequence_number"] = sequence, ["status"] = "applied",
            ["issue_date"] = Today(), ["applied_date"] = Today(), ["memo"] = memo, ["subtotal_amount"] = amount,
            ["discount_amount"] = 0, ["tax_amount"] = 0, ["total_amount"] = amount, ["applied_amount"] = amount,
            ["remaining_amount"] = 0, ["discounts"] = new JsonArray(), ["taxes"] = new JsonArray(),
            ["line_items"] = new JsonArray(new JsonObject
            {
                ["uid"] = Uid("cli"), ["title"] = "Credit for invoice " + Text(invoice["number"]), ["quantity"] = 1,
                ["unit_price"] = amount, ["subtotal_amount"] = amount, ["discount_amount"] = 0, ["tax_amount"] = 0,
                ["total_amount"] = amount, ["tiered_unit_price"] = false, ["period_range_start"] = Today(), ["period_range_end"] = Today()
            }),
            ["applications"] = new JsonArray(new JsonObject
            {
                ["uid"] = Uid("ca"), ["transaction_time"] = Now(), ["invoice_uid"] = invoice["uid"]!.DeepClone(), ["memo"] = memo,
                ["applied_amount"] = amount
            }),
            ["refunds"] = refund == null ? new JsonArray() : new JsonArray(refund.DeepClone())
        };
        foreach (var field in new[] { "site_id", "customer_id", "subscription_id", "currency", "seller", "customer", "billing_address", "shipping_address" })
        {
            note[field] = invoice[field]?.DeepClone();
        }

        return store.Add("credit_notes", note);
    }

    /// <summary>
    /// An invoice, credit note or event as the service shows it; a list shows only the
    /// collections its request asks for.
    /// </summary>
    private static JsonObject Shown(JsonObject row, HttpRequest? listRequest = null)
    {
        var shown = row.DeepClone().AsObject();
        shown.Remove("deliveries");
        foreach (var collection in Collections.Where(collection => listRequest != null && Query(listRequest, collection) != "true"))
        {
            shown.Remove(collection);
        }

        return shown;
    }

    private static IResult Listed(string root, IEnumerable<JsonObject> rows, HttpRequest request) =>
        Json(new JsonObject { [root] = new JsonArray(rows.Select(row => (JsonNode)Shown(row, request)).ToArray()) });

    /// <summary>
    /// An invoice's payer, from the customer as it is now.
    /// </summary>
    private static JsonObject? Payer(JsonObject? customer) => customer == null ? null : new JsonObject
    {
        ["chargify_id"] = customer["id"]!.DeepClone(), ["first_name"] = customer["first_name"]?.DeepClone(),
        ["last_name"] = customer["last_name"]?.DeepClone(), ["organization"] = customer["organization"]?.DeepClone(),
        ["email"] = customer["email"]?.DeepClone()
    };

    /// <summary>
    /// An invoice's address (street, line2, ...) from a customer or a request's address (address,
    /// address_2, ...).
    /// </summary>
    private static JsonObject? Address(JsonNode? source) => source is not JsonObject from ? null : new JsonObject
    {
        ["street"] = from["address"]?.DeepClone(), ["line2"] = from["address_2"]?.DeepClone(), ["city"] = from["city"]?.DeepClone(),
        ["state"] = from["state"]?.DeepClone(), ["zip"] = from["zip"]?.DeepClone(), ["country"] = from["country"]?.DeepClone()
    };

    private static string Uid(string prefix) => prefix + "_" + Guid.NewGuid().ToString("N")[..14];

    private static string Today() => DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
}
