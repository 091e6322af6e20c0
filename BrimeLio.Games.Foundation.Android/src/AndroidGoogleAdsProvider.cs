/*
 * Adapts Google Mobile Ads banner, interstitial and rewarded video ads to the portable
 * IAdsProvider interface. The ad objects are not created here. The host supplies functions that
 * return the banner view and the interstitial, start a new interstitial load, and show a rewarded
 * video if one is loaded. Each ad kind can be switched off at construction, and a disabled kind
 * makes the matching members return false, zero or Loaded. ShowRewardedVideoAd stores the rewarded
 * video callbacks, and RewardedVideoAdComplete and RewardedVideoAdClosed each fire theirs once.
 */
using System;
using Android.Gms.Ads;
using Android.Views;
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.Foundation.Android
{
	public class AndroidGoogleAdsProvider : IAdsProvider
	{
        PhysicsGame _game;
        Func<AdView> _bannerAd;
        Func<InterstitialAd> _interstitialAd;
        Func<bool> _showVideoAdIfLoaded;
        Action _newInterstitialAdLoader;
        AdLoadingStateOptions _isRewardedVideoAdLoading;
        /// <summary>
        /// The banner view is cached from the _bannerAd function on first use. While that function
        /// returns null, this stays null and is asked for again on each later call.
        /// </summary>
        AdView _ad;
        Action<int, string> _rewardCallback;
        Action _adClosedCallback;

        public AndroidGoogleAdsProvider(PhysicsGame game, Func<AdView> bannerAd, Func<InterstitialAd> interstitialAd, Action newInterstitialAdLoader, Func<bool> showVideoAdIfLoaded,
            bool bannerAdsDisabled, bool interstitialAdsDisabled, bool rewardedVideoAdsDisabled)
		{
            _game = game;
            _bannerAd = bannerAd;
            _showVideoAdIfLoaded = showVideoAdIfLoaded;
            _interstitialAd = interstitialAd;
            _newInterstitialAdLoader = newInterstitialAdLoader;

            BannerAdsDisabled = bannerAdsDisabled;
            InterstitialAdsDisabled = interstitialAdsDisabled;
            RewardedVideoAdsDisabled = rewardedVideoAdsDisabled;
		}

        public bool BannerAdsDisabled { get; }
        public bool InterstitialAdsDisabled { get; }
        public bool RewardedVideoAdsDisabled { get; }

        public bool ShowBannerAd 
        { 
            get
            {
                if (BannerAdsDisabled)
                    return false;

                if (!_game.IsAdsSupported)
                    return false;

                if (_ad == null)
                    _ad = _bannerAd();

                if (_ad == null)
                    return false;

                return _ad.Visibility == ViewStates.Visible;
            }
            set
            {
                if (!BannerAdsDisabled)
                {
                    if (_ad == null)
                        _ad = _bannerAd();

                    if (_ad != null)
                        _ad.Visibility = (value) ? ViewStates.Visible : ViewStates.Invisible;
                }
            }
        }

        public int BannerAdPixelHeight 
        { 
            get
            {
                // Zero whenever the banner is hidden, disabled or unavailable. Otherwise the
                // height comes from a fresh call to the banner function, not from the cached view.
                if (ShowBannerAd && !BannerAdsDisabled)
                    return _bannerAd().Height;
                return 0;
            }
        }

        public AdLoadingStateOptions IsRewardedVideoAdLoading
        {
            get
            {
                // With rewarded video off, callers always see Loaded, whatever was last set.
                if (RewardedVideoAdsDisabled)
                    return AdLoadingStateOptions.Loaded;
                return _isRewardedVideoAdLoading;
            }
            set
            {
                if (RewardedVideoAdsDisabled)
                { 
                    _isRewardedVideoAdLoading = AdLoadingStateOptions.Loaded;
                    return; //Don't continue here, if this is set loading ads could still occur
                }

                _isRewardedVideoAdLoading = value;
            }
        }

        public void PopupAd()
        {
            if (InterstitialAdsDisabled)
                return;

            var interstitialAd = _interstitialAd();
            if (interstitialAd != null && interstitialAd.IsLoaded)
            {
                interstitialAd.Show();
            }
            // A new load starts only when the interstitial is neither loaded nor already loading,
            // so repeated calls during a load do not start a second one.
            if (interstitialAd != null && !interstitialAd.IsLoaded && !interstitialAd.IsLoading)
            {
                _newInterstitialAdLoader();
            }
        }

        public void RewardedVideoAdComplete(int rewardQuantity, string rewardType)
        {
            _rewardCallback?.Invoke(rewardQuantity, rewardType);
            // Cleared after use, so a second completion report pays no reward.
            _rewardCallback = null;
        }

        public bool ShowRewardedVideoAd(Action<int, string> rewardCallback, Action adClosedCallback)
        {
            if (RewardedVideoAdsDisabled)
                return false;

            // Each call replaces any callbacks still held from an earlier ad that has not
            // finished.
            _rewardCallback = rewardCallback;
            _adClosedCallback = adClosedCallback;

            return _showVideoAdIfLoaded();
        }

        public void RewardedVideoAdClosed()
        {
            _adClosedCallback?.Invoke();
            _adClosedCallback = null;
        }
    }
}
