/*
 * Maps subscription queries and commands onto the service's subscriptions paths, most of them
 * built from the subscription id in the query or identifier followed by an action route. Each body
 * is wrapped under the key the service names for that action. Calls that return a subscription
 * pass the subscription root name, while component, allocation, preview and payment profile calls
 * pass their own. The list query has two routes: without a customer id the filters go to the
 * service in the query string, and with one the customer's whole list is fetched, then filtered,
 * sorted and paged here through DateOf, SortKey and Paged.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZettaVision.CloudCore.Domain;
using Bratalor.Chargify.Domain.Common;
using Bratalor.Chargify.Domain.Common.Models;
using Bratalor.Chargify.Domain.PaymentProfile.Models;
using Bratalor.Chargify.Domain.Subscription.Commands;
using Bratalor.Chargify.Domain.Subscription.Commands.Requests;
using Bratalor.Chargify.Domain.Subscription.Models;
using Bratalor.Chargify.Domain.Subscription.Queries;

namespace Bratalor.Chargify.Domain.Subscription;

/// <summary>
/// Subscriptions through the billing service's REST API; each command's identifier names the
/// subscription.
/// </summary>
public class SubscriptionWebClient : ChargifyWebClient, ISubscriptionWebClient
{
    /// <summary>
    /// This is the root name for every call that reads back a subscription or a page of
    /// subscriptions.
    /// </summary>
    private const string Root = "subscription";

    public SubscriptionWebClient(HttpClient httpClient) : base(httpClient)
    {
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionGetByIdQuery query, CancellationToken cancellationToken = default)
    {
        return GetAsync<SubscriptionModel>(query, $"subscriptions/{query.Id}.json", Root, cancellationToken);
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionGetByReferenceQuery query, CancellationToken cancellationToken = default)
    {
        // The reference is sent as a query pair to the lookup route, not placed in the path.
        return GetAsync<SubscriptionModel>(query, WithQuery("subscriptions/lookup.json", ("reference", query.Reference)), Root,
            cancellationToken);
    }

    /// <summary>
    /// With a CustomerId the customer's own route is read; it takes no filters or paging, so they
    /// are applied here to what it gives, all but Metafields, which its subscriptions do not carry.
    /// The service has no search text for subscriptions, so SearchText is not sent.
    /// </summary>
    public async Task<PagedResult<SubscriptionModel>> HandleAsync(SubscriptionGetAllQuery query, CancellationToken cancellationToken = default)
    {
        if (!query.CustomerId.HasValue)
        {
            // The query's Sort is sent as direction and its SortField as sort. Each metafield
            // becomes a metadata[...] pair with its key escaped, so a key of plan tier gives
            // metadata[plan%20tier]. A null Metafields adds no pairs.
            var parameters = new (string Key, object? Value)[]
                {
                    ("state", query.State), ("product", query.ProductId), ("product_price_point_id", query.ProductPricePointId),
                    ("date_field", query.DateField), ("start_datetime", query.StartDateTime), ("end_datetime", query.EndDateTime),
                    ("direction", query.Sort), ("sort", query.SortField)
                }
                .Concat((query.Metafields ?? new Dictionary<string, string>())
                    .Select(metafield => ($"metadata[{Uri.EscapeDataString(metafield.Key)}]", (object?)metafield.Value)))
                .ToArray();
            // On this route, paging is left to the service.
            return await GetPageAsync<SubscriptionModel>(query, WithQuery("subscriptions.json", parameters), query.PageParameters,
                Root, cancellationToken);
        }

        // The customer route is read in full, with no paging or filters. A null reply becomes an
        // empty list, so the filtering below never sees null.
        var all = await GetAsync<List<SubscriptionModel>>(query, $"customers/{query.CustomerId}/subscriptions.json", Root,
            cancellationToken) ?? new List<SubscriptionModel>();
        // A null criterion lets every subscription through. When DateField is set, a subscription
        // whose chosen date is null is dropped, and both bounds are inclusive, so a subscription
        // whose date equals EndDateTime is kept. When DateField is null, StartDateTime and
        // EndDateTime are ignored.
        var found = all.Where(subscription =>
            (query.State == null || subscription.State == query.State) &&
            (query.ProductId == null || subscription.Product?.Id == query.ProductId) &&
            (query.ProductPricePointId == null || subscription.ProductPricePointId == query.ProductPricePointId) &&
            (query.DateField == null || DateOf(subscription, query.DateField.Value) is DateTime date &&
                (query.StartDateTime == null || date >= query.StartDateTime) &&
                (query.EndDateTime == null || date <= query.EndDateTime)));
        // Without a SortField, the customer route keeps the order in which the subscriptions were
        // returned.
        if (query.SortField.HasValue)
        {
            // OrderBy is stable and places null keys before any date, so in ascending order the
            // subscriptions that lack the sort date come first.
            found = found.OrderBy(subscription => SortKey(subscription, query.SortField.Value));
        }

        // Desc reverses the whole sequence after sorting, so null keys then come last; with no
        // SortField it reverses the order the service returned. The filtered, ordered sequence is
        // then handed to Paged with the page parameters.
        return Paged(query.Sort == SortEnum.Desc ? found.Reverse() : found, query.PageParameters);
    }

    public Task<IEnumerable<SubscriptionComponentModel>> HandleAsync(SubscriptionGetAllComponentsQuery query, CancellationToken cancellationToken = default)
    {
        // Components come back as a plain sequence rather than a page, read under the component
        // root name.
        return GetAsync<IEnumerable<SubscriptionComponentModel>>(query, $"subscriptions/{query.Id}/components.json", "component",
            cancellationToken);
    }

    public Task<IEnumerable<SubscriptionComponentAllocationModel>> HandleAsync(SubscriptionGetAllComponentAllocationsQuery query, CancellationToken cancellationToken = default)
    {
        // Allocations are listed for one component of one subscription, also as a plain sequence.
        return GetAsync<IEnumerable<SubscriptionComponentAllocationModel>>(query,
            $"subscriptions/{query.Id}/components/{query.ComponentId}/allocations.json", "allocation", cancellationToken);
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionCreateRequest> command, CancellationToken cancellationToken = default)
    {
        return SendAsync<SubscriptionModel>(HttpMethod.Post, command.Request, "subscriptions.json",
            new { subscription = command.Request }, Root, cancellationToken);
    }

    public Task<SubscriptionPreviewModel> HandleAsync(SubscriptionCommand<SubscriptionCreatePreviewRequest> command, CancellationToken cancellationToken = default)
    {
        // Only the inner request is sent under subscription, and the reply is read under
        // subscription_preview as a SubscriptionPreviewModel rather than as a subscription.
        return SendAsync<SubscriptionPreviewModel>(HttpMethod.Post, command.Request, "subscriptions/preview.json",
            new { subscription = command.Request.Request }, "subscription_preview", cancellationToken);
    }

    public Task<PaymentProfileModel> HandleAsync(SubscriptionCommand<SubscriptionChangePaymentProfileRequest> command, CancellationToken cancellationToken = default)
    {
        // Both ids go in the path and no body is sent; the reply is read as a payment profile
        // under payment_profile.
        return SendAsync<PaymentProfileModel>(HttpMethod.Post, command.Request,
            $"subscriptions/{command.Identifier.Id}/payment_profiles/{command.Request.PaymentProfileId}/change_payment_profile.json",
            null, "payment_profile", cancellationToken);
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionChangePaymentCollectionMethodRequest> command, CancellationToken cancellationToken = default)
    {
        // This is the same PUT on the subscription itself as ChangeNextBillingAt below; only the
        // request type decides which fields are sent.
        return SendAsync<SubscriptionModel>(HttpMethod.Put, command.Request, $"subscriptions/{command.Identifier.Id}.json",
            new { subscription = command.Request }, Root, cancellationToken);
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionChangeNextBillingAtRequest> command, CancellationToken cancellationToken = default)
    {
        return SendAsync<SubscriptionModel>(HttpMethod.Put, command.Request, $"subscriptions/{command.Identifier.Id}.json",
            new { subscription = command.Request }, Root, cancellationToken);
    }

    public Task HandleAsync(SubscriptionCommand<SubscriptionRemovePaymentProfileRequest> command, CancellationToken cancellationToken = default)
    {
        // Detaches one profile from this subscription; PaymentProfileWebClient's removal with a
        // SubscriptionId sends a DELETE to the same path.
        return SendAsync(HttpMethod.Delete, command.Request,
            $"subscriptions/{command.Identifier.Id}/payment_profiles/{command.Request.PaymentProfileId}.json", null, cancellationToken);
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionReactivateRequest> command, CancellationToken cancellationToken = default)
    {
        // The request goes out as the body as it stands, with no subscription wrapper.
        return SendAsync<SubscriptionModel>(HttpMethod.Put, command.Request, $"subscriptions/{command.Identifier.Id}/reactivate.json",
            command.Request, Root, cancellationToken);
    }

    public Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionHoldRequest> command, CancellationToken cancellationToken = default)
    {
        // Hold sends no body, and the held subscription is read back.
        return SendAsync<SubscriptionModel>(HttpMethod.Post, command.Request, $"subscriptions/{command.Identifier.Id}/hold.json",
            null, Root, cancellationToken);
    }

    public Task HandleAsync(SubscriptionCommand<SubscriptionCreatePrepaymentRequest> command, CancellationToken cancellationToken = default)
    {
        // The prepayment is wrapped under prepayment, and nothing is read back.
        return SendAsync(HttpMethod.Post, command.Request, $"subscriptions/{command.Identifier.Id}/prepayments.json",
            new { prepayment = command.Request }, cancellationToken);
    }

    public Task HandleAsync(SubscriptionCommand<SubscriptionCancelDelayedCancellationRequest> command, CancellationToken cancellationToken = default)
    {
        // Sends a DELETE to the same delayed_cancel path that SubscriptionCancelRequest posts to
        // when CancelAtEndOfPeriod is set.
        return SendAsync(HttpMethod.Delete, command.Request, $"subscriptions/{command.Identifier.Id}/delayed_cancel.json", null,
            cancellationToken);
    }

    /// <summary>
    /// At the end of the period it becomes a delayed cancellation; otherwise the subscription is
    /// canceled at once.
    /// </summary>
    public Task HandleAsync(SubscriptionCommand<SubscriptionCancelRequest> command, CancellationToken cancellationToken = default)
    {
        // When CancelAtEndOfPeriod is true, this posts to subscriptions/{id}/delayed_cancel.json;
        // when it is false, it sends a DELETE to subscriptions/{id}.json.
        var path = command.Request.CancelAtEndOfPeriod
            ? $"subscriptions/{command.Identifier.Id}/delayed_cancel.json"
            : $"subscriptions/{command.Identifier.Id}.json";
        // Both routes get the same body, which holds only the message and the reason code; no
        // other request fields are sent.
        var body = new
        {
            subscription = new { cancellation_message = command.Request.CancellationMessage, reason_code = command.Request.ReasonCode }
        };
        return SendAsync(command.Request.CancelAtEndOfPeriod ? HttpMethod.Post : HttpMethod.Delete, command.Request, path, body,
            cancellationToken);
    }

    public Task<SubscriptionAllocateComponentResponse> HandleAsync(SubscriptionCommand<SubscriptionAllocateComponentRequest> command, CancellationToken cancellationToken = default)
    {
        // The component id goes in the path, and only the inner allocation request is sent under
        // allocation.
        return SendAsync<SubscriptionAllocateComponentResponse>(HttpMethod.Post, command.Request,
            $"subscriptions/{command.Identifier.Id}/components/{command.Request.ComponentId}/allocations.json",
            new { allocation = command.Request.Request }, "allocation", cancellationToken);
    }

    /// <summary>
    /// The service previews allocations only as a list, so the one allocation is sent as a list of
    /// one, its component id beside its quantity.
    /// </summary>
    public Task<SubscriptionPreviewAllocateComponentResponse> HandleAsync(SubscriptionCommand<SubscriptionPreviewAllocateComponentRequest> command, CancellationToken cancellationToken = default)
    {
        // Both the outer request and the nested request are checked before their values are
        // copied, because the body is built from the nested parts rather than passed as the
        // request.
        Validate(command.Request);
        Validate(command.Request.Request);
        var allocation = ToJson(command.Request.Request.Request);
        // ComponentId 42 is added to the copied allocation fields, giving allocations: [{ ...,
        // component_id: 42 }], the list shape that the plural preview below sends.
        allocation["component_id"] = command.Request.Request.ComponentId;
        return SendAsync<SubscriptionPreviewAllocateComponentResponse>(HttpMethod.Post, command.Request,
            $"subscriptions/{command.Identifier.Id}/allocations/preview.json", new { allocations = new[] { allocation } },
            "allocation_preview", cancellationToken);
    }

    public Task<SubscriptionPreviewAllocateComponentsResponse> HandleAsync(SubscriptionCommand<SubscriptionPreviewAllocateComponentsRequest> command, CancellationToken cancellationToken = default)
    {
        // The allocations are sent as given; the single-allocation overload above builds this same
        // shape from one request.
        return SendAsync<SubscriptionPreviewAllocateComponentsResponse>(HttpMethod.Post, command.Request,
            $"subscriptions/{command.Identifier.Id}/allocations/preview.json", new { allocations = command.Request.Allocations },
            "allocation_preview", cancellationToken);
    }

    public Task<SubscriptionPreviewRenewalResponse> HandleAsync(SubscriptionCommand<SubscriptionPreviewRenewalRequest> command, CancellationToken cancellationToken = default)
    {
        // No body is sent, so the renewal preview rests on the subscription id alone.
        return SendAsync<SubscriptionPreviewRenewalResponse>(HttpMethod.Post, command.Request,
            $"subscriptions/{command.Identifier.Id}/renewals/preview.json", null, "renewal_preview", cancellationToken);
    }

    public Task HandleAsync(SubscriptionCommand<SubscriptionIssueServiceCreditRequest> command, CancellationToken cancellationToken = default)
    {
        // The credit is wrapped under service_credit, and the deduction below under deduction;
        // neither reads anything back.
        return SendAsync(HttpMethod.Post, command.Request, $"subscriptions/{command.Identifier.Id}/service_credits.json",
            new { service_credit = command.Request }, cancellationToken);
    }

    public Task HandleAsync(SubscriptionCommand<SubscriptionDeductServiceCreditRequest> command, CancellationToken cancellationToken = default)
    {
        return SendAsync(HttpMethod.Post, command.Request, $"subscriptions/{command.Identifier.Id}/service_credit_deductions.json",
            new { deduction = command.Request }, cancellationToken);
    }

    private static DateTime? DateOf(SubscriptionModel subscription, SubscriptionDateFieldEnum field)
    {
        // Maps the query's date field to the model property that the customer-route filter
        // compares. CurrentPeriodStartsAt reads CurrentPeriodStartedAt, and any value not listed
        // falls to UpdatedAt.
        return field switch
        {
            SubscriptionDateFieldEnum.CurrentPeriodEndsAt => subscription.CurrentPeriodEndsAt,
            SubscriptionDateFieldEnum.CurrentPeriodStartsAt => subscription.CurrentPeriodStartedAt,
            SubscriptionDateFieldEnum.CreatedAt => subscription.CreatedAt,
            SubscriptionDateFieldEnum.ActivatedAt => subscription.ActivatedAt,
            SubscriptionDateFieldEnum.CanceledAt => subscription.CanceledAt,
            SubscriptionDateFieldEnum.ExpiresAt => subscription.ExpiresAt,
            SubscriptionDateFieldEnum.TrialStartedAt => subscription.TrialStartedAt,
            SubscriptionDateFieldEnum.TrialEndedAt => subscription.TrialEndedAt,
            _ => subscription.UpdatedAt
        };
    }

    private static DateTime? SortKey(SubscriptionModel subscription, SubscripitonSortFieldEnum field)
    {
        // Gives the sort key for the customer route. SignupDate uses ActivatedAt and falls back to
        // CreatedAt when ActivatedAt is null, and any field not listed sorts by CreatedAt.
        return field switch
        {
            SubscripitonSortFieldEnum.SignupDate => subscription.ActivatedAt ?? subscription.CreatedAt,
            SubscripitonSortFieldEnum.PeriodStart => subscription.CurrentPeriodStartedAt,
            SubscripitonSortFieldEnum.PeriodEnd => subscription.CurrentPeriodEndsAt,
            SubscripitonSortFieldEnum.NextAssessment => subscription.NextAssessmentAt,
            SubscripitonSortFieldEnum.UpdatedAt => subscription.UpdatedAt,
            _ => subscription.CreatedAt
        };
    }
}
