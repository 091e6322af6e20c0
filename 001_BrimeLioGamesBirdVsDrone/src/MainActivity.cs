using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.OS;
using Android.Telephony;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.Foundation.Android;

namespace BrimeLio.Games.BirdVsDrone
{
    /// <summary>
    /// The launcher activity: it creates the game with its ad views, pauses the game when the phone
    /// rings, and runs it on the main thread.
    /// </summary>
    public class MainActivity : Activity
    {
        public AdView BannerAd { get; private set; }

        public InterstitialAd InterstitialAd { get; private set; }

        public RewardedVideoAd RewardedVideoAd { get; private set; }

        public AndroidBirdVsDroneGame Game { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            BannerAd = new AdView(this);
            InterstitialAd = new InterstitialAd(this);
            RewardedVideoAd = new RewardedVideoAd(this);
            Game = new AndroidBirdVsDroneGame(this, SupportedPlatform.Android, DeviceFormFactor.Phone, new BlankDeviceInfo());

            RewardedVideoAd.LoadAd(new AdRequest.Builder().Build());
            Game.AdsProvider.IsRewardedVideoAdLoading = AdLoadingStateOptions.Loading;

            var telephony = (TelephonyManager)GetSystemService(TelephonyService);
            telephony.Listen(new GamePhoneCallListener(() => Game), PhoneStateListenerFlags.CallState);

            new Handler(Looper.MainLooper).Post(Game.Run);
        }

        public void LoadInterstitialAd()
        {
            InterstitialAd.LoadAd(new AdRequest.Builder().Build());
        }

        public bool ShowRewardedVideoIfLoaded()
        {
            if (!RewardedVideoAd.IsLoaded)
                return false;

            RewardedVideoAd.Show();
            return true;
        }
    }
}
