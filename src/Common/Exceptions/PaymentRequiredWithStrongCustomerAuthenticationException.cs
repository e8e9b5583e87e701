using ZettaVision.CloudCore.Domain.Exceptions;
using System;

namespace Bratalor.Chargify.Domain.Common.Exceptions
{
    /// <summary>
    /// The Payment Required is expected under regular conditions from Chargify (e.g. payment method expired)
    /// but the 402 HTTP status-code is highly undesirable in normal API use...
    /// You can assume a customer needs to update their payment method or to make a payment.
    ///
    /// https://developers.chargify.com/docs/developer-docs/d3ZvuuCfZjLpA-errors#402-payment-required
    /// </summary>
    public class PaymentRequiredWithStrongCustomerAuthenticationException : PaymentRequiredException
    {
        /// <summary>
        /// Derives from PaymentRequiredException, so handlers written for that base type also catch
        /// this one.
        /// </summary>
        public PaymentRequiredWithStrongCustomerAuthenticationException()
        {
        }

        public PaymentRequiredWithStrongCustomerAuthenticationException(string message) : base(message)
        {
        }

        public PaymentRequiredWithStrongCustomerAuthenticationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
