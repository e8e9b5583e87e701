namespace Bratalor.Chargify.Domain.Subscription.Commands.Requests
{
    /// <summary>
    /// Marks the requests that a SubscriptionCommand can carry.
    /// </summary>
    public interface ISubscriptionRequest
    {
    }
}
