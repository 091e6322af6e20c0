// Plain stand-ins for the Google Mobile Ads views the app uses, because Google Play services can't
// be had here. No ad service is rebuilt: the views show nothing and never load an ad.
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdView : View
    {
    }

    public class InterstitialAd
    {
        public bool IsLoaded { get; private set; }
        public bool IsLoading { get; private set; }

        public void Show()
        {
        }
    }
}
