namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// https://reference.chargify.com/v1/subscriptions/create-subscription
    /// See components related properties
    /// </summary>
    public class SubscriptionComponentCreateRequest
    {
        /// <summary>
        /// The numeric, system-assigned ID for the component.
        /// Required for On/Off components, and requirement depends on the product setup in Chargify Billing.
        /// </summary>
        public long? ComponentId { get; set; }

        /// <summary>
        /// Required for On/Off components, and requirement depends on the product setup in Chargify Billing.
        /// Default value - `true`.
        /// </summary>
        public bool? Enabled { get; set; }

        /// <summary>
        /// The number of units to set for the component.
        /// If no quantity is specified, Chargify will default to the minimum quantity defined by the component.
        /// </summary>
        public decimal? AllocatedQuantity { get; set; }

        /// <summary>
        /// The numeric, system-assigned price point ID for this component.
        /// Optional
        /// </summary>
        public long? PricePointId { get; set; }
    }
}
