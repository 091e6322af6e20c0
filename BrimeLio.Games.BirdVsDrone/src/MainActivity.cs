/*
 * Hosts the game as the Android launcher activity. OnCreate makes the three Google ad objects and
 * then the game, whose ads provider reads them back. It then starts loading a rewarded video,
 * registers a phone-call listener, and queues Game.Run on the main looper. The activity is also
 * the rewarded video listener: it copies every load result into the ads provider's
 * IsRewardedVideoAdLoading and reloads after each close, so a video is kept on the way.
 */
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
    /// The launcher activity: it creates the game with its ad views, tells the game's ads provider
    /// what its rewarded video does, pauses the game when the phone rings, and runs it on the main
    /// thread.
    /// </summary>
    public class MainActivity : Activity, IRewardedVideoAdListener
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
            RewardedVideoAd = new RewardedVideoAd(this) { RewardedVideoAdListener = this };
            Game = new AndroidBirdVsDroneGame(this, SupportedPlatform.Android, DeviceFormFactor.Phone, new BlankDeviceInfo());

            // This needs Game already set, because the loading state is written to the game's ads
            // provider before the request goes out.
            LoadRewardedVideoAd();

            var telephony = (TelephonyManager)GetSystemService(TelephonyService);
            // The listener reaches the game through a lambda, so it reads Game at each call state
            // change.
            telephony.Listen(new GamePhoneCallListener(() => Game), PhoneStateListenerFlags.CallState);

            // Posting queues Run behind the current message, so it starts only after OnCreate has
            // returned.
            new Handler(Looper.MainLooper).Post(Game.Run);
        }

        public void LoadInterstitialAd()
        {
            InterstitialAd.LoadAd(new AdRequest.Builder().Build());
        }

        void LoadRewardedVideoAd()
        {
            // The state is set to Loading before the request, so the Loaded or Failed written by
            // the callbacks below comes after it.
            Game.AdsProvider.IsRewardedVideoAdLoading = AdLoadingStateOptions.Loading;
            RewardedVideoAd.LoadAd(new AdRequest.Builder().Build());
        }

        public void OnRewardedVideoAdLoaded()
        {
            Game.AdsProvider.IsRewardedVideoAdLoading = AdLoadingStateOptions.Loaded;
        }

        public void OnRewardedVideoAdFailedToLoad(int errorCode)
        {
            Game.AdsProvider.IsRewardedVideoAdLoading = AdLoadingStateOptions.Failed;
        }

        public void OnRewarded(IRewardItem reward)
        {
            Game.AdsProvider.RewardedVideoAdComplete(reward.Amount, reward.Type);
        }

        public void OnRewardedVideoAdClosed()
        {
            Game.AdsProvider.RewardedVideoAdClosed();
            // Each closed video is replaced at once, so ShowRewardedVideoIfLoaded can find the
            // next one loaded.
            LoadRewardedVideoAd();
        }

        public bool ShowRewardedVideoIfLoaded()
        {
            // While the video is still loading, or after it failed to load, nothing is shown and
            // the caller gets false.
            if (!RewardedVideoAd.IsLoaded)
                return false;

            RewardedVideoAd.Show();
            return true;
        }
    }
}
