/*
 * Builds the Android game on top of the portable BirdVsDroneGame. Its ads provider reads the
 * activity's banner and interstitial through lambdas, and calls back into the activity to load
 * interstitials and to show rewarded videos. Facebook, with the game's read permissions, serves as
 * its game network, and beta feedback opens a web form through a view intent.
 */
using Android.Content;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.Foundation.Android;

namespace BrimeLio.Games.BirdVsDrone
{
    /// <summary>
    /// The game on Android: Google ads over the activity's ad views, and Facebook as its game
    /// network.
    /// </summary>
    public class AndroidBirdVsDroneGame : BirdVsDroneGame
    {
        readonly MainActivity _activity;

        public AndroidBirdVsDroneGame(MainActivity activity, SupportedPlatform platform, DeviceFormFactor formFactor, IDeviceInfo deviceInfo)
            : base(platform, formFactor, deviceInfo)
        {
            _activity = activity;
            // The three false arguments are the banner, interstitial and rewarded video disabled
            // flags, so all three ad kinds stay on.
            AdsProvider = new AndroidGoogleAdsProvider(this, () => activity.BannerAd, () => activity.InterstitialAd,
                activity.LoadInterstitialAd, activity.ShowRewardedVideoIfLoaded, false, false, false);
            GameNetworkProvider = new AndroidFacebookGameNetworkProvider(activity, FacebookReadPermissions);
        }

        public override IAdsProvider AdsProvider { get; }

        public override IGameNetworkProvider GameNetworkProvider { get; }

        protected override void OpenBetaFeedback()
        {
            _activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Constants.BETA_FEEDBACK_FORM_URL)));
        }

        /// <summary>
        /// A destroyed boss does nothing extra on Android.
        /// </summary>
        protected override void OnBossDestroyed()
        {
        }
    }
}
