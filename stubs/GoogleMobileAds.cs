// Plain stand-ins for the Google Mobile Ads members the app uses, because Google Play services can't
// be had here. No ad service is rebuilt: it stands for an ad network that fills each request with a
// blank ad. The views show nothing; a load leaves the ad loaded, and a show uses it up. A rewarded
// video tells its listener that it loaded, and when shown that it rewarded (one reward item) and
// then that it closed.
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : View
    {
        // A standard 50 dp banner on a 3x screen.
        public AdView(Context context)
        {
            Height = 150;
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context)
        {
        }

        public bool IsLoaded { get; private set; }
        public bool IsLoading { get; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
        }

        public void Show()
        {
            IsLoaded = false;
        }
    }
}

namespace Android.Gms.Ads.Reward
{
    public interface IRewardItem
    {
        int Amount { get; }
        string Type { get; }
    }

    public interface IRewardedVideoAdListener
    {
        void OnRewardedVideoAdLoaded();
        void OnRewardedVideoAdFailedToLoad(int errorCode);
        void OnRewarded(IRewardItem reward);
        void OnRewardedVideoAdClosed();
    }

    public class RewardedVideoAd
    {
        sealed class RewardItem : IRewardItem
        {
            public int Amount => 1;
            public string Type => "reward";
        }

        public RewardedVideoAd(Context context)
        {
        }

        public IRewardedVideoAdListener RewardedVideoAdListener { get; set; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            RewardedVideoAdListener?.OnRewardedVideoAdLoaded();
        }

        public void Show()
        {
            IsLoaded = false;
            RewardedVideoAdListener?.OnRewarded(new RewardItem());
            RewardedVideoAdListener?.OnRewardedVideoAdClosed();
        }
    }
}
