/*
 * Has no members; its type alone requests the customer information update through an
 * InvoiceCommand.
 */
using ZettaVision.CloudCore.Domain.Requests;

namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    public class InvoiceUpdateCustomerInformationRequest : IInvoiceRequest
    {
    }
}
