/*
 * Implements IAdsProvider without showing any ads. Every ad type reports itself disabled or
 * unavailable, setters keep no value, and the ad methods do nothing. It can be used wherever an
 * ads provider is required but no ad network should run.
 */
using System;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class NullAdsProvider : IAdsProvider
    {
        public bool BannerAdsDisabled
        {
            get
            {
                return true;
            }

            set
            {
            }
        }

        public bool InterstitialAdsDisabled
        {
            get
            {
                return true;
            }

            set
            {
                
            }
        }

        /// <summary>
        /// Always reads false; assigned values are ignored.
        /// </summary>
        public bool ShowBannerAd
        {
            get
            {
                return false;
            }
            set { return; }
        }

        public int BannerAdPixelHeight
        {
            get
            {
                return 0;
            }
        }

        public bool RewardedVideoAdsDisabled
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// An explicit interface member that always reports Failed, so callers never wait for a
        /// rewarded video to load.
        /// </summary>
        AdLoadingStateOptions IAdsProvider.IsRewardedVideoAdLoading
        {
            get
            {
                return AdLoadingStateOptions.Failed;

            }

            set
            {
            }
        }

        public void PopupAd()
        {
        }

        public void RewardedVideoAdClosed()
        {

        }

        public void RewardedVideoAdComplete(int rewardQuantity, string rewardType)
        {

        }

        /// <summary>
        /// Returns false without invoking rewardCallback or adClosedCallback, so callers must
        /// handle the no-ad case themselves.
        /// </summary>
        public bool ShowRewardedVideoAd(Action<int, string> rewardCallback, Action adClosedCallback)
        {
            return false;
        }
    }
}
