/*
 * Declares the asynchronous contract for reading and changing subscriptions. Every member is an
 * overload of HandleAsync, and the compiler picks one from the static type of the query, or from
 * the request type argument of SubscriptionCommand. Reads take query objects and return a single
 * model, a PagedResult page or a sequence. Writes wrap a request in SubscriptionCommand<T> and
 * return a model, a response or a bare Task. Every overload takes an optional CancellationToken
 * that defaults to none.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZettaVision.CloudCore.Domain;
using Bratalor.Chargify.Domain.PaymentProfile.Models;
using Bratalor.Chargify.Domain.Subscription.Commands;
using Bratalor.Chargify.Domain.Subscription.Commands.Requests;
using Bratalor.Chargify.Domain.Subscription.Models;
using Bratalor.Chargify.Domain.Subscription.Queries;

namespace Bratalor.Chargify.Domain.Subscription;

/// <summary>
/// Because every member shares one method name, each new request type needs another overload here,
/// and every implementing class must then supply a body for it.
/// </summary>
public interface ISubscriptionWebClient
{
    /// <summary>
    /// Reads the subscription from the BE
    /// </summary>
    /// <param name="query">The query identifying the subscription</param>
    /// <param name="cancellationToken">The request responsible to track execution tasks.</param>
    /// <returns>The subscription matching the query.</returns>
    Task<SubscriptionModel> HandleAsync(SubscriptionGetByIdQuery query, CancellationToken cancellationToken = default);

    /// <summary>
    /// Has the same result type as the by-id read, but the subscription is located through a
    /// reference query instead.
    /// </summary>
    Task<SubscriptionModel> HandleAsync(SubscriptionGetByReferenceQuery query, CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlike the two single-subscription reads, this one returns a PagedResult, so callers receive
    /// one page at a time rather than one model.
    /// </summary>
    Task<PagedResult<SubscriptionModel>> HandleAsync(SubscriptionGetAllQuery query, CancellationToken cancellationToken = default);

    Task<IEnumerable<SubscriptionComponentModel>> HandleAsync(SubscriptionGetAllComponentsQuery query, CancellationToken cancellationToken = default);

    Task<IEnumerable<SubscriptionComponentAllocationModel>> HandleAsync(SubscriptionGetAllComponentAllocationsQuery query, CancellationToken cancellationToken = default);
    
    Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionCreateRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionPreviewModel> HandleAsync(SubscriptionCommand<SubscriptionCreatePreviewRequest> command, CancellationToken cancellationToken = default);

    /// <summary>
    /// Changing the payment profile yields a PaymentProfileModel, not the updated subscription.
    /// </summary>
    Task<PaymentProfileModel> HandleAsync(SubscriptionCommand<SubscriptionChangePaymentProfileRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionChangePaymentCollectionMethodRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionChangeNextBillingAtRequest> command, CancellationToken cancellationToken = default);

    /// <summary>
    /// Overloads that return a plain Task, like this one, give callers no model back. Success is
    /// known only from the task completing without fault.
    /// </summary>
    Task HandleAsync(SubscriptionCommand<SubscriptionRemovePaymentProfileRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionReactivateRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionModel> HandleAsync(SubscriptionCommand<SubscriptionHoldRequest> command, CancellationToken cancellationToken = default);

    Task HandleAsync(SubscriptionCommand<SubscriptionCreatePrepaymentRequest> command, CancellationToken cancellationToken = default);

    Task HandleAsync(SubscriptionCommand<SubscriptionCancelDelayedCancellationRequest> command, CancellationToken cancellationToken = default);

    Task HandleAsync(SubscriptionCommand<SubscriptionCancelRequest> command, CancellationToken cancellationToken = default);

    /// <summary>
    /// Allocation and each of its previews return a distinct response type. The singular and plural
    /// preview requests are separate overloads.
    /// </summary>
    Task<SubscriptionAllocateComponentResponse> HandleAsync(SubscriptionCommand<SubscriptionAllocateComponentRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionPreviewAllocateComponentResponse> HandleAsync(SubscriptionCommand<SubscriptionPreviewAllocateComponentRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionPreviewAllocateComponentsResponse> HandleAsync(SubscriptionCommand<SubscriptionPreviewAllocateComponentsRequest> command, CancellationToken cancellationToken = default);

    Task<SubscriptionPreviewRenewalResponse> HandleAsync(SubscriptionCommand<SubscriptionPreviewRenewalRequest> command, CancellationToken cancellationToken = default);

    /// <summary>
    /// Issuing and deducting service credit share one shape: a command goes in, and only completion
    /// comes out.
    /// </summary>
    Task HandleAsync(SubscriptionCommand<SubscriptionIssueServiceCreditRequest> command, CancellationToken cancellationToken = default);

    Task HandleAsync(SubscriptionCommand<SubscriptionDeductServiceCreditRequest> command, CancellationToken cancellationToken = default);
}
