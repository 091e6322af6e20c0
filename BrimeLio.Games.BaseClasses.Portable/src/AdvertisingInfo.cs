/*
 * Declares read-only app and unit identifiers for banner, interstitial and rewarded-video ads.
 * There is one pair per ad kind, and each concrete subclass supplies the values.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class AdvertisingInfo
    {
        public abstract string BannerAdAppId { get; }
        public abstract string BannerAdUnitId { get; }
        public abstract string InterstitialAdAppId { get; }
        public abstract string InterstitialAdUnitId { get; }
        public abstract string RewardedVideoAdUnitId { get; }
        public abstract string RewardedVideoAdAppId { get; }
    }
}
