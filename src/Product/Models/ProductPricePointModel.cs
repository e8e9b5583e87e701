/*
 * Describes one price point of a product, linked by ProductId. It holds the price, billing
 * interval, trial and initial charge terms, expiration, timestamps and optional per-currency
 * prices. Unlike ProductModel, it stores cent amounts as int rather than long and offers no
 * decimal conversions.
 */
namespace Bratalor.Chargify.Domain.Product.Models
{
    public class ProductPricePointModel
    {
        /// <summary>
        /// UseSiteExchangeRate starts true here, so an object built without setting it reports true
        /// rather than false.
        /// </summary>
        public ProductPricePointModel()
        {
            UseSiteExchangeRate = true;
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public string Handle { get; set; }
        public long ProductId { get; set; }
        /// <summary>
        /// PriceInCents is a non-nullable int, so an unset price reads as zero, while the trial and
        /// initial charge amounts can be null.
        /// </summary>
        public int PriceInCents { get; set; }
        public int Interval { get; set; }
        public string IntervalUnit { get; set; }
        public bool TaxIncluded { get; set; }
        public int? TrialPriceInCents { get; set; }
        public int? TrialInterval { get; set; }
        public string TrialIntervalUnit { get; set; }
        public string TrialType { get; set; }
        public bool IntroductoryOffer { get; set; }
        public int? InitialChargeInCents { get; set; }
        public bool InitialChargeAfterTrial { get; set; }
        public int? ExpirationInterval { get; set; }
        public string ExpirationIntervalUnit { get; set; }
        public DateTime? ArchivedAt { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool UseSiteExchangeRate { get; set; }
        /// <summary>
        /// CurrencyPrices is never assigned here, so it stays null unless it is filled.
        /// </summary>
        public IEnumerable<ProductPricePointCurrencyPriceModel> CurrencyPrices { get; set; }
        public string Type { get; set; }
    }
}
