/*
 * Declares the client operations for customers, with the argument type selecting among them.
 * Queries find one customer by id, reference or email, or return a paged list. Create and change
 * commands return the resulting customer model. The remove command completes without returning any
 * data.
 */
using Bratalor.Chargify.Domain.Customer.Commands;
using Bratalor.Chargify.Domain.Customer.Commands.Requests;
using Bratalor.Chargify.Domain.Customer.Models;
using Bratalor.Chargify.Domain.Customer.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Customer
{
    public interface ICustomerWebClient
    {
        Task<CustomerModel> HandleAsync(CustomerGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<CustomerModel> HandleAsync(CustomerGetByReferenceQuery query, CancellationToken cancellationToken = default);
        Task<CustomerModel> HandleAsync(CustomerGetByEmailQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<CustomerModel>> HandleAsync(CustomerGetAllQuery query, CancellationToken cancellationToken = default);
        Task<CustomerModel> HandleAsync(CustomerCommand<CustomerCreateRequest> command, CancellationToken cancellationToken = default);
        Task<CustomerModel> HandleAsync(CustomerCommand<CustomerChangeRequest> command, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a plain Task, so the caller gets no model back after the remove.
        /// </summary>
        Task HandleAsync(CustomerCommand<CustomerRemoveRequest> command, CancellationToken cancellationToken = default);
    }
}
