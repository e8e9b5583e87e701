/*
 * Declares the client operations for invoices, with one HandleAsync overload per query or command
 * type. Queries return one invoice, a page of invoices, or a page of invoice events. All nine
 * command overloads return an InvoiceModel: create, preview customer-information changes, refund,
 * reopen, send, update customer information, void, single payment and bulk payment. Each call
 * accepts an optional cancellation token.
 */
using Bratalor.Chargify.Domain.Customer.Commands;
using Bratalor.Chargify.Domain.Invoice.Commands;
using Bratalor.Chargify.Domain.Invoice.Commands.Requests;
using Bratalor.Chargify.Domain.Invoice.Models;
using Bratalor.Chargify.Domain.Invoice.Queries;
using ZettaVision.CloudCore.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace Bratalor.Chargify.Domain.Invoice
{
    public interface IInvoiceWebClient
    {
        Task<InvoiceModel> HandleAsync(InvoiceGetByIdQuery query, CancellationToken cancellationToken = default);
        Task<PagedResult<InvoiceModel>> HandleAsync(InvoiceGetAllQuery query, CancellationToken cancellationToken = default);
        /// <summary>
        /// Events come back as their own model type, InvoiceEventModel, not as invoices.
        /// </summary>
        Task<PagedResult<InvoiceEventModel>> HandleAsync(InvoiceGetAllEventsQuery query, CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceCreateRequest> command, CancellationToken cancellationToken = default);
        /// <summary>
        /// A preview still returns an InvoiceModel, the same type as the update overload below.
        /// </summary>
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoicePreviewCustomerInformationChangesRequest> command,
            CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceRefundRequest> command,
            CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceReopenRequest> command,
            CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceSendRequest> command,
            CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceUpdateCustomerInformationRequest> command,
            CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceVoidRequest> command,
            CancellationToken cancellationToken = default);
        /// <summary>
        /// The single and bulk payment commands share the InvoiceModel return type.
        /// </summary>
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceCreatePaymentRequest> command,
            CancellationToken cancellationToken = default);
        Task<InvoiceModel> HandleAsync(InvoiceCommand<InvoiceCreateBulkPaymentRequest> command,
            CancellationToken cancellationToken = default);
    }
}
