/*
 * Preview that pairs the current and next billing manifests; both start as null through default!
 * until assigned.
 */
namespace Bratalor.Chargify.Domain.Subscription.Models;

public class SubscriptionPreviewModel
{
    public SubscriptionPreviewCurrentBillingManifestModel CurrentBillingManifest { get; set; } = default!;
    public SubscriptionPreviewNextBillingManifestModel NextBillingManifest { get; set; } = default!;
}
