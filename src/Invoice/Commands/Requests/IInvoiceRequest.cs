namespace Bratalor.Chargify.Domain.Invoice.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a InvoiceCommand can carry.
    /// </summary>
    public interface IInvoiceRequest
    {
    }
}
