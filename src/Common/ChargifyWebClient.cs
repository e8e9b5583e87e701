using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Net;
using System.Text;
using Bratalor.Chargify.Domain.Common.Exceptions;
using Bratalor.Chargify.Domain.Common.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using ZettaVision.CloudCore.Domain;
using ZettaVision.CloudCore.Domain.Exceptions;
using ZettaVision.CloudCore.Domain.Models;

namespace Bratalor.Chargify.Domain.Common
{
    /// <summary>
    /// What every area's web client shares. The HttpClient comes configured by the caller: its
    /// BaseAddress is the site (https://subdomain.chargify.com/) and its Authorization header is
    /// HTTP Basic with the API key as user name and "x" as password. Each query or request is
    /// checked against its DataAnnotations before anything is sent.
    /// </summary>
    public abstract class ChargifyWebClient
    {
        private static readonly SnakeCaseNamingStrategy SnakeCase = new SnakeCaseNamingStrategy();

        protected static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = SnakeCase },
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter(SnakeCase) }
        });

        private readonly HttpClient _httpClient;

        protected ChargifyWebClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Reads one resource from under its root; a 404 gives null.
        /// </summary>
        protected async Task<T> GetAsync<T>(object query, string path, string? root, CancellationToken cancellationToken)
        {
            var token = await CallAsync(HttpMethod.Get, query, path, null, true, cancellationToken);
            return token == null ? default! : Unwrap(token, root).ToObject<T>(Serializer)!;
        }

        /// <summary>
        /// Reads one page; the result reports the page and page size asked for, 1 and 20 when the
        /// caller gives none. A 404 gives null, as for one resource.
        /// </summary>
        protected async Task<PagedResult<T>> GetPageAsync<T>(object query, string path, PageParametersModel? pageParameters,
            string? root, CancellationToken cancellationToken)
        {
            var (page, pageSize) = PageOf(pageParameters);
            var items = await GetAsync<List<T>>(query, WithQuery(path, ("page", page), ("per_page", pageSize)), root,
                cancellationToken);
            return items == null ? null! : new PagedResult<T> { Items = items, Page = page, PageSize = pageSize };
        }

        /// <summary>
        /// One page of a list the service gave whole, for a route that takes no paging.
        /// </summary>
        protected static PagedResult<T> Paged<T>(IEnumerable<T> items, PageParametersModel? pageParameters)
        {
            var (page, pageSize) = PageOf(pageParameters);
            return new PagedResult<T> { Items = items.Skip((page - 1) * pageSize).Take(pageSize).ToList(), Page = page, PageSize = pageSize };
        }

        /// <summary>
        /// Sends a command's request and reads the answer from under its root.
        /// </summary>
        protected async Task<T> SendAsync<T>(HttpMethod method, object request, string path, object? body, string? root,
            CancellationToken cancellationToken)
        {
            var token = await CallAsync(method, request, path, body, false, cancellationToken);
            return token == null ? default! : Unwrap(token, root).ToObject<T>(Serializer)!;
        }

        /// <summary>
        /// Sends a command's request whose answer carries nothing the caller needs.
        /// </summary>
        protected Task SendAsync(HttpMethod method, object request, string path, object? body,
            CancellationToken cancellationToken)
        {
            return CallAsync(method, request, path, body, false, cancellationToken);
        }

        /// <summary>
        /// Checks a query or request against its DataAnnotations; a failure throws
        /// ValidationException.
        /// </summary>
        protected static void Validate(object value)
        {
            Validator.ValidateObject(value, new ValidationContext(value), true);
        }

        /// <summary>
        /// The request as its JSON body would carry it, for bodies that leave a field out or add one.
        /// </summary>
        protected static JObject ToJson(object value)
        {
            return JObject.FromObject(value, Serializer);
        }

        /// <summary>
        /// Adds the parameters that have a value to the path's query string. Booleans are written
        /// true/false, enums lower snake_case, dates yyyy-MM-dd HH:mm:ss with their offset.
        /// </summary>
        protected static string WithQuery(string path, params (string Key, object? Value)[] parameters)
        {
            var query = string.Join("&", parameters
                .Where(parameter => parameter.Value != null)
                .Select(parameter => parameter.Key + "=" + Uri.EscapeDataString(Format(parameter.Value!))));
            return query.Length == 0 ? path : path + (path.Contains('?') ? "&" : "?") + query;
        }

        /// <summary>
        /// A date-only query value (yyyy-MM-dd), or null when there is none.
        /// </summary>
        protected static string? DateOnly(DateTime? value)
        {
            return value?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One key repeated for each value, as in kinds[]=a&amp;kinds[]=b.
        /// </summary>
        protected static (string Key, object? Value)[] Repeated<T>(string key, IEnumerable<T>? values)
        {
            return (values ?? Enumerable.Empty<T>()).Select(value => (key, (object?)value)).ToArray();
        }

        /// <summary>
        /// The values joined by commas, as in filter[ids]=1,2; null when there are none.
        /// </summary>
        protected static string? Joined<T>(IEnumerable<T>? values)
        {
            return values == null || !values.Any() ? null : string.Join(",", values.Select(value => Format(value!)));
        }

        private static (int Page, int PageSize) PageOf(PageParametersModel? pageParameters)
        {
            return (pageParameters?.Page ?? 1, pageParameters?.PageSize ?? 20);
        }

        private static string Format(object value)
        {
            return value switch
            {
                bool flag => flag ? "true" : "false",
                Enum member => SnakeCase.GetPropertyName(member.ToString(), false),
                DateTime date => date.ToString("yyyy-MM-dd HH:mm:sszzz", CultureInfo.InvariantCulture),
                IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()!
            };
        }

        private async Task<JToken?> CallAsync(HttpMethod method, object validated, string path, object? body,
            bool notFoundIsNull, CancellationToken cancellationToken)
        {
            Validate(validated);
            using var message = new HttpRequestMessage(method, path);
            if (body != null)
            {
                var json = JToken.FromObject(body, Serializer).ToString(Formatting.None);
                message.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            using var response = await _httpClient.SendAsync(message, cancellationToken);
            var text = await response.Content.ReadAsStringAsync(cancellationToken);
            if (response.IsSuccessStatusCode)
            {
                return string.IsNullOrWhiteSpace(text) ? null : Parse(text);
            }

            if (notFoundIsNull && response.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw Failure(response.StatusCode, text);
        }

        /// <summary>
        /// Dates stay strings until a model's property asks for a DateTime, so the string-typed
        /// timestamps of some models keep the service's text.
        /// </summary>
        private static JToken Parse(string text)
        {
            using var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        /// <summary>
        /// Takes the resource out of its root: {"root": x} gives x, and each [{"root": x}] item
        /// gives its x. Bare answers pass as they are.
        /// </summary>
        private static JToken Unwrap(JToken token, string? root)
        {
            if (root == null)
            {
                return token;
            }

            if (token is JObject wrapper && wrapper[root] is JToken inner)
            {
                token = inner;
            }

            return token is JArray items
                ? new JArray(items.Select(item => item is JObject itemWrapper && itemWrapper[root] is JObject resource ? resource : item))
                : token;
        }

        private static Exception Failure(HttpStatusCode status, string text)
        {
            UnprocessableErrorDataModel? error = null;
            try
            {
                error = Parse(text).ToObject<UnprocessableErrorDataModel>();
            }
            catch (JsonException)
            {
            }

            var parts = new[] { error?.Description }.Concat(error?.Errors ?? new List<string>())
                .Where(part => !string.IsNullOrEmpty(part)).ToList();
            var errors = parts.Count > 0 ? string.Join("; ", parts) : text;
            if (status == HttpStatusCode.PaymentRequired)
            {
                return new PaymentRequiredException(errors);
            }

            if (status == HttpStatusCode.UnprocessableEntity && error?.ActionLink != null)
            {
                return new PaymentRequiredWithStrongCustomerAuthenticationException(
                    $"{errors} Authenticate the payment at {error.ActionLink} (gateway payment {error.GatewayPaymentId}).");
            }

            return new HttpRequestException($"The billing service answered {(int)status} {status}: {errors}", null, status);
        }
    }
}
