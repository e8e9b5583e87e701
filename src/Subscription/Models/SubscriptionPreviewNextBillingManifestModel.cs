namespace Bratalor.Chargify.Domain.Subscription.Models
{
    /// <summary>
    /// What the period after the first would bill; it has the current manifest's shape.
    /// </summary>
    public class SubscriptionPreviewNextBillingManifestModel : SubscriptionPreviewCurrentBillingManifestModel
    {
    }
}
