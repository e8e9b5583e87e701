/*
 * Maps payment profile queries and commands onto payment_profiles paths. Each written profile is
 * wrapped under payment_profile in the body, and the same payment_profile root name is passed for
 * the reply. Create and import send the same verb, path and body shape, and differ only in the
 * request type they carry. Removal either detaches a profile from one subscription or deletes it
 * outright, depending on the request.
 */
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.PaymentProfile.Commands;
using Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests;
using Bratalor.Chargify.Domain.PaymentProfile.Models;
using Bratalor.Chargify.Domain.PaymentProfile.Queries;
using ZettaVision.CloudCore.Domain;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.PaymentProfile
{
    /// <summary>
    /// Payment profiles through the billing service's REST API.
    /// </summary>
    public class PaymentProfileWebClient : ChargifyWebClient, IPaymentProfileWebClient
    {
        /// <summary>
        /// This singular root name is shared by every call that returns a profile, including the
        /// list pages.
        /// </summary>
        private const string Root = "payment_profile";

        public PaymentProfileWebClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<PaymentProfileModel> HandleAsync(PaymentProfileGetByIdQuery query, CancellationToken cancellationToken = default)
        {
            return GetAsync<PaymentProfileModel>(query, $"payment_profiles/{query.Id}.json", Root, cancellationToken);
        }

        public Task<PagedResult<PaymentProfileModel>> HandleAsync(PaymentProfileGetAllQuery query, CancellationToken cancellationToken = default)
        {
            // Profiles are listed per customer through the customer_id query pair.
            return GetPageAsync<PaymentProfileModel>(query, WithQuery("payment_profiles.json", ("customer_id", query.CustomerId)),
                query.PageParameters, Root, cancellationToken);
        }

        public Task<PaymentProfileModel> HandleAsync(
            PaymentProfileCommand<PaymentProfileChangeRequest> command,
            CancellationToken cancellationToken = default)
        {
            // The profile id comes from the command's identifier, not from the request body.
            return SendAsync<PaymentProfileModel>(HttpMethod.Put, command.Request, $"payment_profiles/{command.Identifier.Id}.json",
                new { payment_profile = command.Request }, Root, cancellationToken);
        }

        public Task<PaymentProfileModel> HandleAsync(
            PaymentProfileCommand<PaymentProfileImportRequest> command,
            CancellationToken cancellationToken = default)
        {
            // This uses the same verb, path and body shape as create; the import request type
            // decides which fields are sent.
            return SendAsync<PaymentProfileModel>(HttpMethod.Post, command.Request, "payment_profiles.json",
                new { payment_profile = command.Request }, Root, cancellationToken);
        }

        public Task<PaymentProfileModel> HandleAsync(
            PaymentProfileCommand<PaymentProfileCreateRequest> command,
            CancellationToken cancellationToken = default)
        {
            return SendAsync<PaymentProfileModel>(HttpMethod.Post, command.Request, "payment_profiles.json",
                new { payment_profile = command.Request }, Root, cancellationToken);
        }

        /// <summary>
        /// With a SubscriptionId the profile is taken off that subscription; without one the
        /// profile itself is deleted, which the service allows only for a profile no subscription uses.
        /// </summary>
        public Task HandleAsync(
            PaymentProfileCommand<PaymentProfileRemoveRequest> command,
            CancellationToken cancellationToken = default)
        {
            // SubscriptionId 12 with profile id 34 gives
            // subscriptions/12/payment_profiles/34.json; with no SubscriptionId the path is
            // payment_profiles/34.json.
            var path = command.Request.SubscriptionId.HasValue
                ? $"subscriptions/{command.Request.SubscriptionId}/payment_profiles/{command.Identifier.Id}.json"
                : $"payment_profiles/{command.Identifier.Id}.json";
            // Nothing is sent in the body and no profile is read back.
            return SendAsync(HttpMethod.Delete, command.Request, path, null, cancellationToken);
        }
    }
}
