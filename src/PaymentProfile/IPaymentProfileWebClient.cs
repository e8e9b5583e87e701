/*
 * Declares the client operations for payment profiles, chosen by argument type. Queries return one
 * profile by id or a page of profiles. Change, import and create commands each return the
 * resulting profile model. The remove command completes without a result. Every method takes an
 * optional cancellation token.
 */
using Bratalor.Chargify.Domain.PaymentProfile.Commands;
using Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests;
using Bratalor.Chargify.Domain.PaymentProfile.Models;
using Bratalor.Chargify.Domain.PaymentProfile.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.PaymentProfile
{
    public interface IPaymentProfileWebClient
    {
        Task<PaymentProfileModel> HandleAsync(PaymentProfileGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<PaymentProfileModel>> HandleAsync(PaymentProfileGetAllQuery query, CancellationToken cancellationToken = default);
        Task<PaymentProfileModel> HandleAsync(
            PaymentProfileCommand<PaymentProfileChangeRequest> command,
            CancellationToken cancellationToken = default);
        /// <summary>
        /// Import and create share the same return type and differ only in their request type.
        /// </summary>
        Task<PaymentProfileModel> HandleAsync(
            PaymentProfileCommand<PaymentProfileImportRequest> command,
            CancellationToken cancellationToken = default);
        Task<PaymentProfileModel> HandleAsync(
            PaymentProfileCommand<PaymentProfileCreateRequest> command,
            CancellationToken cancellationToken = default);
        Task HandleAsync(
            PaymentProfileCommand<PaymentProfileRemoveRequest> command,
            CancellationToken cancellationToken = default);
    }
}
