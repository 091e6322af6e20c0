/*
 * Clicks through the menus of the shared game and checks both what the screens show and what
 * reaches the save file. Each test starts on the entry screen, changes data or settings through
 * buttons or by setting BirdVsDroneData directly, and puts changed values back afterwards.
 * SavedWhen reloads the file from disk frame after frame, because the game writes its data without
 * waiting. Purchases are driven through CrossInAppBilling.AnswerPurchased, which decides whether a
 * purchase comes back paid.
 */
using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using Plugin.InAppBilling;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The menus clicked through, and the saved data behind them.
    /// </summary>
    [Collection("game")]
    public class MenusTests
    {
        readonly GameFixture _app;

        public MenusTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        BirdVsDroneGame Game => _app.Game;

        /// <summary>
        /// The live in-memory data, as opposed to what SavedWhen reads back from disk.
        /// </summary>
        BirdVsDroneData Data => (BirdVsDroneData)Game.GameData;

        GameEntryScreen Entry => (GameEntryScreen)Game.EntryScreen;

        // The game saves without waiting for the write, so a test waits for the file to hold it.
        void SavedWhen(System.Func<BirdVsDroneData, bool> condition)
        {
            // Each check builds a new loader, so the result comes from the file and not from the
            // game's in-memory copy.
            _app.RunUntil(() =>
            {
                try
                {
                    // Result blocks on the load task and wraps any failure in an
                    // AggregateException, which the catch below turns into "not yet".
                    return condition(new BirdVsDroneDataLoader().LoadData().Result);
                }
                catch (System.AggregateException)
                {
                    return false;   // read while being written
                }
            }, 60);
        }

        [Fact]
        public void The_statistics_button_shows_the_saved_statistics_and_back_returns()
        {
            _app.Click(Entry.StatisticsButton);
            var statistics = (StatisticsScreen)Game.StatisticsScreen;

            Assert.False(statistics.IsHidden);
            // The n0 format groups thousands with no decimals under the current culture, for
            // example 1234 as "1,234".
            Assert.Equal($"{Data.GamesPlayed:n0}", statistics.GamesPlayedValue.Label);
            Assert.Equal($"{Data.CumulativeScore:n0}", statistics.CumulativeScoreValue.Label);
            _app.Click(statistics.BackButton);
            Assert.False(Entry.IsHidden);
        }

        [Fact]
        public void A_locked_bird_starts_no_game_and_an_unlocked_one_does()
        {
            _app.Click(Entry.QuickPlayButton);
            var screen = (CharacterSelectScreen)Game.CharacterSelectScreen;
            var merlin = screen.CharacterButtons.Single(b => b.Bird.Id == PlayerCharacters.Merlin.Id);
            // Seven characters are offered, and with the saved XP Merlin is still locked.
            Assert.Equal(7, screen.CharacterButtons.Length);
            Assert.False(merlin.IsUnlocked(merlin.Bird));

            _app.Click(merlin);
            Assert.False(screen.IsHidden);
            // A locked bird leaves the select screen up and the game in Demo.
            Assert.Equal(GameStateEnum.Demo, Game.GameState);

            _app.Click(screen.CharacterButtons.Single(b => b.Bird.Id == PlayerCharacters.Sunny.Id));
            Assert.Equal(GameStateEnum.Running, Game.GameState);
            Assert.Equal(PlayerCharacters.Sunny.Id, Game.PlayerShip.Character.Id);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void Volume_steps_stay_within_0_to_10_a_toggle_flips_and_back_saves_them()
        {
            // The original volume and overlay flag are kept so they can be written back at the
            // end.
            var (music, hideOverlay) = (Data.MusicVolume, Data.HideGameplayOverlayScreen);
            _app.Click(Entry.SettingsButton);
            var settings = Game.SettingsScreen;

            _app.Click(settings.MusicVolumeControl.Increase);
            Assert.Equal(music + 1, Data.MusicVolume);
            Assert.Equal((music + 1).ToString(), settings.MusicVolumeControl.VolumeLabel.Label);
            // Set straight to the top so the next click checks the upper limit.
            Data.MusicVolume = 10;
            _app.Click(settings.MusicVolumeControl.Increase);
            Assert.Equal(10, Data.MusicVolume);
            _app.Click(settings.HideOverlayButton);
            Assert.Equal(!hideOverlay, Data.HideGameplayOverlayScreen);
            _app.Click(settings.BackButton);

            Assert.False(Entry.IsHidden);
            // Leaving settings saves them, so the file must come to hold the top volume and the
            // flipped flag.
            SavedWhen(saved => saved.MusicVolume == 10 && saved.HideGameplayOverlayScreen == !hideOverlay);
            Data.MusicVolume = music;
            Data.HideGameplayOverlayScreen = hideOverlay;
        }

        [Fact]
        public void A_finished_game_enters_the_high_scores_where_it_belongs_and_is_saved()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.RunUntil(() => Game.CurrentScore >= 30);
            _app.Click(Game.GameplayScreen.PauseButton);
            // While paused the score stays fixed, so it equals the score the quit records.
            var score = Game.CurrentScore;   // paused: the score the game ends with
            // Placement is the index the score will take in the local table.
            var place = Data.LocalHighScores.GetHighScorePlacement(score);
            _app.QuitToEntryScreen();

            Assert.Equal(score, Data.LocalHighScores.Scores[place].Score);
            // The entry is saved with the name "YOU".
            SavedWhen(saved => saved.LocalHighScores.Scores[place].Name == "YOU" && saved.LocalHighScores.Scores[place].Score == score);
            _app.Click(Entry.HighScoresButton);
            var table = (LocalHighScoreScreen)Game.HighScoreScreen;
            // The table screen shows six panels, indexed the same way as the saved scores.
            Assert.Equal(6, table.HighScorePanels.Length);
            Assert.Equal($"{score:n0}", table.HighScorePanels[place].Title.Label);
            Assert.True(table.GetDestinationRectangle().Item1.Contains(table.HighScorePanels[place].Title.GetDestinationRectangle().Item1.Center));
        }

        [Fact]
        public void Game_over_plays_again_through_character_select()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.Click(Game.GameplayScreen.PauseButton);
            // Restarting from pause ends the run on the game-over screen.
            _app.Click(Game.PausedScreen.RestartButton);
            Assert.False(Game.GameOverScreen.IsHidden);

            _app.Click(Game.GameOverScreen.PlayAgainButton);

            Assert.False(Game.CharacterSelectScreen.IsHidden);
        }

        [Fact]
        public void Free_stars_at_game_over_add_the_video_bonus_to_the_XP_shown_and_saved()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.Click(Game.GameplayScreen.PauseButton);
            _app.Click(Game.PausedScreen.RestartButton);
            var gameOver = (GameOverScreen)Game.GameOverScreen;
            Assert.False(gameOver.FreeCoinsButton.IsHidden);
            int xp = Data.XP, bonusXP = Data.BonusXP;

            _app.Click(gameOver.FreeCoinsButton);

            // The video bonus adds between 15 and 35 XP, and BonusXP rises by the same amount.
            Assert.InRange(Data.XP - xp, 15, 35);
            Assert.Equal(Data.XP - xp, Data.BonusXP - bonusXP);
            _app.RunUntil(() => gameOver.XPValue.Label == $"{Data.XP:n0}");
            SavedWhen(saved => saved.XP == Data.XP && saved.BonusXP == Data.BonusXP);
            Assert.False(gameOver.FreeCoinsButton.IsHidden);   // the next video has loaded
        }

        [Fact]
        public void The_entry_screen_shows_the_edition_and_premium_button_of_the_saved_purchase()
        {
            Data.IsPurchased = true;
            try
            {
                // Going to the high scores and back makes the entry screen show the edition for
                // the current flag.
                _app.Click(Entry.HighScoresButton);
                _app.Click(Game.HighScoreScreen.BackButton);
                Assert.Equal("premium edition", Entry.Line4Text.Label);
                Assert.DoesNotContain(Entry.PurchaseButton, Entry.Panel.Children);
            }
            finally
            {
                Data.IsPurchased = false;
            }
            _app.Click(Entry.HighScoresButton);
            _app.Click(Game.HighScoreScreen.BackButton);
            Assert.Equal("shareware edition", Entry.Line4Text.Label);
            Assert.True(Entry.PurchaseButton.IsVisibleOnScreen());
        }

        [Fact]
        public void Premium_answered_unpaid_leaves_the_game_unpaid_and_answered_purchased_unlocks_it()
        {
            // The game starts unpaid here, and the billing answer is unpaid until AnswerPurchased
            // is set.
            Assert.False(Data.IsPurchased);
            _app.Click(Entry.PurchaseButton);
            Assert.Equal("maybe next time?", Entry.PopupMessage.Label);
            Assert.False(Data.IsPurchased);
            Assert.False(Entry.Panel.IsHidden);
            Assert.Equal("shareware edition", Entry.Line4Text.Label);

            CrossInAppBilling.AnswerPurchased = true;
            try
            {
                _app.Click(Entry.PurchaseButton);
                // Two frames let the purchase result reach the entry screen.
                _app.RunFrames(2);
                Assert.Equal("game purchased!", Entry.PopupMessage.Label);
                Assert.True(Data.IsPurchased);
                SavedWhen(saved => saved.IsPurchased);
                Assert.Equal("premium edition", Entry.Line4Text.Label);
                Assert.DoesNotContain(Entry.PurchaseButton, Entry.Panel.Children);
            }
            finally
            {
                // Both the billing answer and the flag go back to unpaid for the tests that
                // follow.
                CrossInAppBilling.AnswerPurchased = false;
                Data.IsPurchased = false;
            }
        }
    }
}
