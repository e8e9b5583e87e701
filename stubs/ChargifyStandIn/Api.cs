// Part of the plain stand-in for the Chargify billing service (see Program.cs): its memory and the
// helpers its routes share.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ChargifyStandIn;

/// <summary>
/// Everything the stand-in knows: the site, and one list of JSON rows a table. Every id comes from
/// one counter that starts above the seed's own ids.
/// </summary>
public class Store
{
    private readonly Dictionary<string, List<JsonObject>> _tables = new();
    private long _lastId;

    public Store(JsonObject seed)
    {
        Site = seed["site"]?.AsObject() ?? new JsonObject();
        foreach (var (name, value) in seed)
        {
            if (value is JsonArray rows)
            {
                this[name].AddRange(rows.Select(row => row!.AsObject()));
            }
        }

        _lastId = Ids(seed).DefaultIfEmpty().Max();
    }

    public JsonObject Site { get; }

    public List<JsonObject> this[string table] =>
        _tables.TryGetValue(table, out var rows) ? rows : _tables[table] = new List<JsonObject>();

    public JsonObject? Find(string table, long id)
    {
        return this[table].FirstOrDefault(row => Api.Long(row["id"]) == id);
    }

    public long NextId() => ++_lastId;

    /// <summary>
    /// Stores a new row under a new id, stamped with its creation time.
    /// </summary>
    public JsonObject Add(string table, JsonObject row)
    {
        row["id"] = NextId();
        row["created_at"] ??= Api.Now();
        row["updated_at"] ??= Api.Now();
        this[table].Add(row);
        return row;
    }

    private static IEnumerable<long> Ids(JsonNode? node)
    {
        return node switch
        {
            JsonObject row => (row["id"] is JsonValue id ? new[] { Api.Long(id) } : Array.Empty<long>())
                .Concat(row.SelectMany(field => Ids(field.Value))),
            JsonArray rows => rows.SelectMany(Ids),
            _ => Array.Empty<long>()
        };
    }
}

/// <summary>
/// Reading requests and writing answers the way the service does.
/// </summary>
public static class Api
{
    private static readonly JsonSerializerOptions Output = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static long Long(JsonNode? node) =>
        node == null ? 0 : long.Parse(node.ToString(), CultureInfo.InvariantCulture);

    public static decimal Money(JsonNode? node) =>
        node == null ? 0 : decimal.Parse(node.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);

    public static long Cents(decimal amount) => (long)Math.Round(amount * 100, MidpointRounding.AwayFromZero);

    public static bool Flag(JsonNode? node) => node?.ToString() == "true";

    public static string? Text(JsonNode? node) => node?.ToString();

    public static string Now() => Stamp(DateTimeOffset.Now);

    public static string Stamp(DateTimeOffset time) => time.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);

    public static string? Query(HttpRequest request, string key) =>
        request.Query.TryGetValue(key, out var value) ? value.ToString() : null;

    public static async Task<JsonObject> Body(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = await reader.ReadToEndAsync();
        return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text)!.AsObject();
    }

    /// <summary>
    /// The object under a body's root, empty when the body has none.
    /// </summary>
    public static JsonObject Part(JsonObject body, string root) =>
        body[root] as JsonObject ?? new JsonObject();

    /// <summary>
    /// Copies every field of the source over the target's.
    /// </summary>
    public static void Merge(JsonObject target, JsonObject source)
    {
        foreach (var (name, value) in source)
        {
            target[name] = value?.DeepClone();
        }
    }

    /// <summary>
    /// The service's 422 for the fields it needs and did not get, or null when all are there.
    /// </summary>
    public static IResult? Missing(JsonObject part, params string[] fields)
    {
        var missing = fields.Where(field => string.IsNullOrWhiteSpace(Text(part[field]))).ToArray();
        return missing.Length == 0 ? null : Invalid(missing.Select(field => $"{field}: cannot be blank.").ToArray());
    }

    public static IEnumerable<T> Page<T>(IEnumerable<T> rows, HttpRequest request, int pageSize = 20)
    {
        var page = int.Parse(Query(request, "page") ?? "1", CultureInfo.InvariantCulture);
        var size = int.Parse(Query(request, "per_page") ?? pageSize.ToString(CultureInfo.InvariantCulture),
            CultureInfo.InvariantCulture);
        return rows.Skip((page - 1) * size).Take(size);
    }

    public static IResult Json(JsonNode? node, int status = StatusCodes.Status200OK) =>
        Results.Text(node?.ToJsonString(Output) ?? "", "application/json", null, status);

    /// <summary>
    /// {"root": row}
    /// </summary>
    public static IResult One(string root, JsonObject row, int status = StatusCodes.Status200OK) =>
        Json(new JsonObject { [root] = row.DeepClone() }, status);

    /// <summary>
    /// {"root": row}, or the service's 404 when there is no row.
    /// </summary>
    public static IResult Found(string root, JsonObject? row) => row == null ? NotFound() : One(root, row);

    /// <summary>
    /// [{"root": row}, ...]
    /// </summary>
    public static IResult Many(string root, IEnumerable<JsonObject> rows) =>
        Json(new JsonArray(rows.Select(row => (JsonNode)new JsonObject { [root] = row.DeepClone() }).ToArray()));

    public static IResult NotFound() => Json(new JsonObject { ["errors"] = new JsonArray("Not Found") }, 404);

    public static IResult Invalid(params string[] errors) =>
        Json(new JsonObject { ["errors"] = new JsonArray(errors.Select(error => (JsonNode)error).ToArray()) }, 422);
}
