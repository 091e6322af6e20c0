/*
 * Tests each Android provider alone, built directly with its own ad views and callbacks rather
 * than taken from the app. It covers a banner switched off by its flag, the interstitial load and
 * show cycle, the phone listener for each call state, and a Facebook sign-in without a token. The
 * fixture's activity serves only as the Android context.
 */
using Android.Gms.Ads;
using Android.Telephony;
using Android.Views;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.Foundation.Android;
using System.Threading.Tasks;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The Android providers: Google ads behind their flags and loading state, the pause on a ringing phone, and the
    /// Facebook sign-in.
    /// </summary>
    [Collection("game")]
    public class AndroidProvidersTests
    {
        readonly GameFixture _app;

        public AndroidProvidersTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        [Fact]
        public void A_disabled_banner_reports_hidden_and_ignores_being_shown()
        {
            var banner = new AdView(_app.Activity) { Visibility = ViewStates.Invisible };
            // Only the banner is disabled, and the other lambdas return nothing, since only the
            // banner is used.
            var ads = new AndroidGoogleAdsProvider(_app.Game, () => banner, () => null, () => { }, () => false,
                bannerAdsDisabled: true, interstitialAdsDisabled: false, rewardedVideoAdsDisabled: false);

            ads.ShowBannerAd = true;

            // The setter has no effect: the property still reads false, the view stays invisible
            // and no height is set aside for the banner.
            Assert.False(ads.ShowBannerAd);
            Assert.Equal(ViewStates.Invisible, banner.Visibility);
            Assert.Equal(0, ads.BannerAdPixelHeight);
        }

        [Fact]
        public void A_popup_asks_for_an_interstitial_while_none_is_loaded_and_shows_a_loaded_one_before_asking_for_the_next()
        {
            var interstitial = new InterstitialAd(_app.Activity);
            int requests = 0;
            var ads = new AndroidGoogleAdsProvider(_app.Game, () => null, () => interstitial,
                () => { requests++; interstitial.LoadAd(new AdRequest.Builder().Build()); }, () => false,
                bannerAdsDisabled: false, interstitialAdsDisabled: false, rewardedVideoAdsDisabled: false);

            // With nothing loaded, PopupAd calls the load callback once. The IsLoaded check below
            // relies on that load having finished by the time PopupAd returns.
            ads.PopupAd();
            Assert.Equal(1, requests);
            Assert.True(interstitial.IsLoaded);

            ads.PopupAd();   // showing the loaded one uses it up
            // The second call shows the ad that is ready and then asks for the next one, which
            // brings the count to two.
            Assert.Equal(2, requests);
        }

        /// <summary>
        /// Counts PauseGame calls so the listener can be checked without a running game.
        /// </summary>
        sealed class PauseCounter : IPauseGame
        {
            public int Pauses;

            public void PauseGame() => Pauses++;
        }

        [Theory]
        [InlineData(CallState.Ringing, 1)]
        [InlineData(CallState.Offhook, 0)]
        [InlineData(CallState.Idle, 0)]
        public void Only_a_ringing_phone_pauses_the_game(CallState state, int pauses)
        {
            var game = new PauseCounter();

            // Called directly, as Android does on a call state change; only the Ringing row
            // expects a pause.
            new GamePhoneCallListener(() => game).OnCallStateChanged(state, "0123456789");

            Assert.Equal(pauses, game.Pauses);
        }

        [Fact]
        public async Task A_sign_in_reports_whether_it_signed_in()
        {
            var facebook = new AndroidFacebookGameNetworkProvider(_app.Activity, new[] { "public_profile" });

            var signIn = facebook.SignIntoGameNetworkWithReadPermission(true);

            // The five-second delay limits the wait: if sign-in has not finished first, WhenAny
            // returns the delay task and the check fails instead of hanging.
            Assert.Same(signIn, await Task.WhenAny(signIn, Task.Delay(5000)));
            Assert.False(await signIn);   // no access token
        }
    }
}
