/*
 * Maps customer reads and writes onto the billing service's routes through the shared base client,
 * which validates each query or request before sending. Reads by id or reference take the answer
 * out of its "customer" wrapper and give null on a 404. The email read reuses the search route and
 * filters the answer here. Create and change send the request wrapped as {"customer": ...}, with
 * null fields left out by the serializer, and delete discards the answer.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Customer.Commands;
using Bratalor.Chargify.Domain.Customer.Commands.Requests;
using Bratalor.Chargify.Domain.Customer.Models;
using Bratalor.Chargify.Domain.Customer.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Customer
{
    /// <summary>
    /// Customers through the billing service's REST API.
    /// </summary>
    public class CustomerWebClient : ChargifyWebClient, ICustomerWebClient
    {
        private const string Root = "customer";

        public CustomerWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<CustomerModel> HandleAsync(CustomerGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<CustomerModel>(query, $"customers/{query.Id}.json", Root, cancellationToken);
        }

        public Task<CustomerModel> HandleAsync(CustomerGetByReferenceQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<CustomerModel>(query, WithQuery("customers/lookup.json", ("reference", query.Reference)), Root,
                cancellationToken);
        }

        /// <summary>
        /// The service has no lookup by email: its search (which also matches ids, references and
        /// organizations) is asked, and the customer whose email is the one given, ignoring case,
        /// is taken; null when there is none.
        /// </summary>
        public async Task<CustomerModel> HandleAsync(CustomerGetByEmailQuery query, CancellationToken cancellationToken = default)
        {
            // The search answers with an array of {"customer": ...} items; Unwrap takes each
            // item's inner object, so the list maps straight to CustomerModel. A 404 gives null,
            // which the next line passes through.
            var found = await GetAsync<List<CustomerModel>>(query, WithQuery("customers.json", ("q", query.Email)), Root,
                cancellationToken);
            return found?.FirstOrDefault(customer => string.Equals(customer.Email, query.Email, StringComparison.OrdinalIgnoreCase))!;
        }

        public Task<PagedResult<CustomerModel>> HandleAsync(CustomerGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // Null parameters are left out, and dates and enum values are written by the base
            // client's formatting.
            var path = WithQuery("customers.json", ("date_field", query.DateField), ("start_datetime", query.StartDateTime),
                ("end_datetime", query.EndDateTime), ("direction", query.Sort), ("q", query.SearchText));
            return GetPageAsync<CustomerModel>(query, path, query.PageParameters, Root, cancellationToken);
        }

        public Task<CustomerModel> HandleAsync(CustomerCommand<CustomerCreateRequest> command, CancellationToken cancellationToken = default)
        {
            // Validation runs on the bare request while the body wraps it. A rejection from the
            // service becomes an HttpRequestException that carries the service's error messages.
            return SendAsync<CustomerModel>(HttpMethod.Post, command.Request, "customers.json",
                new { customer = command.Request }, Root, cancellationToken);
        }

        public Task<CustomerModel> HandleAsync(CustomerCommand<CustomerChangeRequest> command, CancellationToken cancellationToken = default)
        {
            // The customer's id comes from the command's identifier, since the request has no id
            // field.
            return SendAsync<CustomerModel>(HttpMethod.Put, command.Request, $"customers/{command.Identifier.Id}.json",
                new { customer = command.Request }, Root, cancellationToken);
        }

        public Task HandleAsync(CustomerCommand<CustomerRemoveRequest> command, CancellationToken cancellationToken = default)
        {
            // Nothing is read back; only a failure status surfaces, as an exception.
            return SendAsync(HttpMethod.Delete, command.Request, $"customers/{command.Identifier.Id}.json", null,
                cancellationToken);
        }
    }
}
