// Plain stand-ins for the Google Mobile Ads members the app uses, because Google Play services can't
// be had here. No ad service is rebuilt: the views show nothing and never load an ad; a load that is
// asked for stays loading.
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
        public bool IsLoading { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoading = true;
        }

        public void Show()
        {
        }
    }
}

namespace Android.Gms.Ads.Reward
{
    public class RewardedVideoAd
    {
        public RewardedVideoAd(Context context)
        {
        }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }
    }
}
