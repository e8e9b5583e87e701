// Stand-in for ZettaVision CloudCore's PaymentRequiredException (no registry serves that package).
namespace ZettaVision.CloudCore.Domain.Exceptions
{
    /// <summary>
    /// Thrown when the billing service asks for a payment before it goes on (HTTP 402).
    /// </summary>
    public class PaymentRequiredException : Exception
    {
        public PaymentRequiredException()
        {
        }

        public PaymentRequiredException(string message) : base(message)
        {
        }

        public PaymentRequiredException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
