namespace Bratalor.Chargify.Domain.PaymentProfile.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a PaymentProfileCommand can carry.
    /// </summary>
    public interface IPaymentProfileRequest
    {
    }
}
