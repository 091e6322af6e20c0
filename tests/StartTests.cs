/*
 * Checks the start of the app: the loading screen's time, then the entry screen's titles, rank
 * labels, buttons, music and the demo flying behind it.
 */
using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BirdVsDrone.Menus;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BirdVsDrone.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture _app;

        public StartTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        [Fact]
        public void The_app_loads_then_shows_the_entry_screen_with_its_buttons_over_the_demo()
        {
            var entry = (GameEntryScreen)_app.Game.EntryScreen;

            // The fixture measures how long the app took to reach the entry screen.
            Assert.True(_app.SecondsToEntryScreen >= 4, "the loading screen shows for at least 4 s");
            Assert.Equal(GameStateEnum.Demo, _app.Game.GameState);
            Assert.Equal(new[] { "bird", "vs", "drone" }, new[] { entry.Line1Text, entry.Line2Text, entry.Line3Text }.Select(l => l.Label));
            Assert.StartsWith("xp: ", entry.RankPanel.XPLabel.Label);
            Assert.StartsWith("rank: ", entry.RankPanel.RankLabel.Label);
            Assert.All(new[] { entry.QuickPlayButton, entry.HighScoresButton, entry.SettingsButton }, b => Assert.True(b.IsVisibleOnScreen()));
            // An active song shows that background loading finished and the music started.
            Assert.NotNull(MediaPlayer.Queue.ActiveSong);  // the background load finished and the music started

            // The demo bird flies behind the menu.
            var demoBird = _app.Game.PlayerShip;
            var position = demoBird.PixelWorldPosition;
            _app.RunFrames(10);
            // Ten frames must move the demo bird, which shows the demo is running.
            Assert.NotEqual(position, demoBird.PixelWorldPosition);
        }
    }
}
