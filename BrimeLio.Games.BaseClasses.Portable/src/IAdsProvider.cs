using System;

namespace BrimeLio.Games.BaseClasses.Portable
{
  
    /// <summary>
    /// Represents an interface to be able to get access to the advertising manager, provided the
    /// platform supports advertising.  We don't generalise on recording adverts, because there's
    /// no point; it's too painful, you still have to provide a ui for the player to play it,
    /// and really it should be up to the player to playit instead of us pushing it down their
    /// gullet.  However, we do provide the ability to show ads.
    /// </summary>
    public interface IAdsProvider
    {
        /// <summary>
        ///   Gets a value indicating whether [banner ads disabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [banner ads disabled]; otherwise, <c>false</c>.
        /// </value>
        bool BannerAdsDisabled { get; }

        /// <summary>
        ///   Gets a value indicating whether [interstitial ads disabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [interstitial ads disabled]; otherwise, <c>false</c>.
        /// </value>
        bool InterstitialAdsDisabled { get; }

        /// <summary>
        ///   Gets a value indicating whether [rewarded video ads disabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [rewarded video ads disabled]; otherwise, <c>false</c>.
        /// </value>
        bool RewardedVideoAdsDisabled { get; }

        /// <summary>
        ///   Gets or sets a value indicating whether [show banner ad].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show banner ad]; otherwise, <c>false</c>.
        /// </value>
        bool ShowBannerAd { get; set; }

        /// <summary>
        ///   Shows the ad.
        /// </summary>
        void PopupAd();

        /// <summary>
        /// Gets the height of the banner add in screen pixels
        /// </summary>
        /// <value>
        /// The height of the banner ad.
        /// </value>
        int BannerAdPixelHeight { get; }

        /// <summary>
        /// Shows the rewarded video ad if one has already been loaded into the buffer.
        /// </summary>
        /// <param name="rewardCallback">The reward callback.</param>
        /// <param name="adClosedCallback">The ad closed callback.</param>
        /// <returns>
        ///   <c>true</c> if the ad is being shown, <c>false</c> otherwise.
        /// </returns>
        bool ShowRewardedVideoAd(Action<int, String> rewardCallback, Action adClosedCallback);

        /// <summary>
        /// Calls the rewared ad complete.
        /// </summary>
        /// <param name="rewardQuantity">The reward quantity.</param>
        /// <param name="rewardType">Type of the reward.</param>
        void RewardedVideoAdComplete(int rewardQuantity, string rewardType);

        /// <summary>
        /// Rewardeds the ad complete.
        /// </summary>
        void RewardedVideoAdClosed();

        /// <summary>
        /// Gets or sets the loading state of the rewarded video ad.
        /// </summary>
        AdLoadingStateOptions IsRewardedVideoAdLoading{ get; set; }
    }
}
