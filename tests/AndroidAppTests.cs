/*
 * Drives the running app through the shared game fixture to check the Android wiring end to end. A
 * ring on the activity's telephony service pauses a game in play, and the banner view shows on the
 * menus and hides in play. An interstitial is requested only once XP has grown past the set
 * interval since the last one. Each test starts from the entry screen and goes back to it, because
 * the collection shares one game.
 */
using Android.Content;
using Android.Telephony;
using Android.Views;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The Android providers as the app joins them: pause on a phone call, the banner, interstitials.
    /// </summary>
    [Collection("game")]
    public class AndroidAppTests
    {
        readonly GameFixture _app;

        public AndroidAppTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        BirdVsDroneGame Game => _app.Game;

        [Fact]
        public void A_ring_during_a_game_shows_the_paused_screen()
        {
            _app.Play(PlayerCharacters.Sunny);
            var telephony = (TelephonyManager)_app.Activity.GetSystemService(Context.TelephonyService);

            // One frame gives the game time to act on the call before its state and screens are
            // read.
            telephony.Ring("0123456789");
            _app.RunFrames(1);

            Assert.Equal(GameStateEnum.Paused, Game.GameState);
            Assert.False(Game.PausedScreen.IsHidden);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void The_banner_shows_on_the_menus_with_room_left_for_it_and_hides_in_play()
        {
            var banner = _app.Activity.BannerAd;
            Assert.Equal(ViewStates.Visible, banner.Visibility);
            Assert.True(Game.EntryScreen.BannerAdWorldPixelHeight > 0);

            _app.Play(PlayerCharacters.Sunny);

            Assert.Equal(ViewStates.Invisible, banner.Visibility);
            _app.QuitToEntryScreen();
            Assert.Equal(ViewStates.Visible, banner.Visibility);
        }

        [Fact]
        public void A_game_ending_past_the_XP_interval_asks_for_an_interstitial_and_one_before_it_does_not()
        {
            var data = (BirdVsDroneData)Game.GameData;
            _app.Play(PlayerCharacters.Sunny);
            _app.Click(Game.GameplayScreen.PauseButton);   // paused: the coins, and so the XP, that the game ends with
            // This sets the last interstitial XP so that the XP this game ends with is exactly the
            // interval above it. For example, XP 100, 5 coins and an interval of 50 give 55. The
            // value staying the same shows that just reaching the interval asks for nothing.
            var atTheInterval = data.XPWithoutBonusXP + Game.CurrentCoinTally - Constants.ADS_XP_INTERVAL_BETWEEN_INTERSTITIALS;
            data.LastInterstitialXP = atTheInterval;
            _app.QuitToEntryScreen();
            Assert.Equal(atTheInterval, data.LastInterstitialXP);

            // The gap is one XP past the interval even before this game's coins, so the next
            // game's end requests an interstitial and records the XP it ends at.
            data.LastInterstitialXP = data.XPWithoutBonusXP - Constants.ADS_XP_INTERVAL_BETWEEN_INTERSTITIALS - 1;
            _app.Play(PlayerCharacters.Sunny);
            _app.QuitToEntryScreen();

            Assert.Equal(data.XPWithoutBonusXP, data.LastInterstitialXP);
            // The request went through the activity's LoadInterstitialAd.
            Assert.True(_app.Activity.InterstitialAd.IsLoaded);
        }
    }
}
