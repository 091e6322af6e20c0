/*
 * Tests the game's progress rules on fresh BirdVsDroneData objects, and on the fixture's game for
 * bird unlocks and sky tiles. It covers what UpdateGameData adds after each game, the rank table,
 * the unlock rule for each bird, and the weighted choice of sky tiles. FinishedGame builds the
 * values a finished game reports. Its end time goes in GameTime's total time, so the length played
 * is end minus start minus paused time.
 */
using System;
using System.Linq;
using BrimeLio.Games.BirdVsDrone.Controls;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using Microsoft.Xna.Framework;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The game's progress rules: what a finished game adds to the save data, ranks by XP, which birds are unlocked, and the sky's tiles.
    /// </summary>
    [Collection("game")]
    public class GameRulesTests
    {
        readonly GameFixture _app;

        public GameRulesTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        static BirdVsDroneDataUpdateValues FinishedGame(int score, int coins = 0, double startMS = 0, double endMS = 0, double pausedMS = 0, int bird = 0)
        {
            return new BirdVsDroneDataUpdateValues
            {
                CurrentScore = score,
                CoinsCollected = coins,
                GameStartMS = startMS,
                GameTime = new GameTime(TimeSpan.FromMilliseconds(endMS), TimeSpan.Zero),
                TotalTimePaused = pausedMS,
                Character = bird,
            };
        }

        [Fact]
        public void A_finished_game_adds_its_coins_to_XP_and_its_unpaused_length_to_the_time_played_and_the_longest_game()
        {
            var data = new BirdVsDroneData();

            data.UpdateGameData(FinishedGame(0, coins: 7, startMS: 5000, endMS: 95000, pausedMS: 10000));   // 80 s played
            data.UpdateGameData(FinishedGame(0, coins: 3, startMS: 100000, endMS: 130000));                // 30 s played
            var withBonus = FinishedGame(0, coins: 2);
            withBonus.BonusXP = 4;
            data.UpdateGameData(withBonus);

            // XP counts coins plus bonus: 7 + 3 + 2 = 12 without the bonus, and 12 + 4 = 16 with
            // it.
            Assert.Equal(16, data.XP);
            Assert.Equal(12, data.XPWithoutBonusXP);
            // 110 s is 80 + 30. The bonus game lasted zero seconds, so it adds nothing and does
            // not change the longest game.
            Assert.Equal(TimeSpan.FromSeconds(110), data.TotalTimePlayed);
            Assert.Equal(TimeSpan.FromSeconds(80), data.LongestGame);
        }

        [Theory]
        [InlineData(500, 0)]
        [InlineData(501, 1)]
        public void Only_a_game_scoring_above_500_counts_as_played(int score, int gamesPlayed)
        {
            var data = new BirdVsDroneData();

            // A score of exactly 500 does not count as a game played; 501 does.
            data.UpdateGameData(FinishedGame(score));

            Assert.Equal(gamesPlayed, data.GamesPlayed);
        }

        [Fact]
        public void Each_score_enters_the_high_scores_as_YOU_with_its_bird_and_one_landing_first_counts_as_a_broken_high_score()
        {
            var data = new BirdVsDroneData();

            data.UpdateGameData(FinishedGame(900, bird: PlayerCharacters.Blaze.Id));
            data.UpdateGameData(FinishedGame(400));
            // These go into a table of zeros: 900 goes first, 400 second, and then 1200 takes the
            // top. 900 and 1200 both landed first, so two high scores count as broken; 400 did
            // not.
            data.UpdateGameData(FinishedGame(1200));

            Assert.Equal(new[] { 1200, 900, 400, 0, 0, 0 }, data.LocalHighScores.Scores.Select(s => s.Score));
            // 900, pushed down to index 1 by 1200, still carries the name YOU and the bird it was
            // played with.
            Assert.Equal("YOU", data.LocalHighScores.Scores[1].Name);
            Assert.Equal(PlayerCharacters.Blaze.Id, data.LocalHighScores.Scores[1].CharacterUsed);
            Assert.Equal(2, data.LocalHighScoresBroken);
        }

        [Theory]
        [InlineData(0, "rookie", 150)]
        [InlineData(149, "rookie", 150)]
        [InlineData(150, "flying officer", 600)]
        [InlineData(599, "flying officer", 600)]
        [InlineData(600, "lieutenant", 1000)]
        [InlineData(1000, "squadron leader", 2000)]
        [InlineData(2000, "wing commander", 3500)]
        [InlineData(3499, "wing commander", 3500)]
        [InlineData(3500, "air commodore", int.MaxValue)]   // the top rank has no next one
        public void A_rank_is_reached_at_its_XP_and_the_next_rank_is_the_first_above_it(int xp, string rank, int nextRankXP)
        {
            // Each rank starts at its XP and lasts until one below the next rank, so 149 is still
            // rookie and 150 is flying officer. The top rank's next rank reports int.MaxValue.
            Assert.Equal(rank, Rank.GetRankForXP(xp).Title);
            Assert.Equal(nextRankXP, Rank.NextRankForXP(xp).XPRequired);
        }

        [Theory]
        [InlineData("sunny", 0, false, false, true)]
        [InlineData("speedy", 149, false, false, false)]
        [InlineData("speedy", 150, false, false, true)]
        [InlineData("blaze", 1000, false, false, false)]      // premium only
        [InlineData("blaze", 999, true, false, false)]
        [InlineData("blaze", 1000, true, false, true)]
        [InlineData("destructor", 3500, true, false, false)]  // needs the game beaten
        [InlineData("destructor", 3500, false, true, false)]  // and premium
        [InlineData("destructor", 3499, true, true, false)]
        [InlineData("destructor", 3500, true, true, true)]
        public void A_bird_unlocks_at_its_rank_XP_premium_birds_also_need_premium_and_the_secret_bird_the_game_beaten_with_premium(
            string bird, int xp, bool purchased, bool beaten, bool unlocked)
        {
            // This changes the shared game's save data and puts XP, the purchase flag and the
            // beaten flag back in finally, so other tests see the values they started with.
            var data = (BirdVsDroneData)_app.Game.GameData;
            var (savedXP, savedPurchased, savedBeaten) = (data.XP, data.IsPurchased, data.GameBeaten);
            var button = CharacterButtons().Single(b => b.Bird.Name == bird);
            try
            {
                data.XP = xp;
                data.IsPurchased = purchased;
                data.GameBeaten = beaten;

                // IsUnlocked reads the shared save data. For example, blaze at 1000 XP without a
                // purchase stays locked.
                Assert.Equal(unlocked, button.IsUnlocked(button.Bird));
            }
            finally
            {
                (data.XP, data.IsPurchased, data.GameBeaten) = (savedXP, savedPurchased, savedBeaten);
            }
        }

        /// <summary>
        /// The character select screen's buttons; the screen is made the first time it opens.
        /// </summary>
        CharacterSelectButton[] CharacterButtons()
        {
            var game = _app.Game;
            // The screen is opened and closed once to create it, and the method then waits until
            // the entry screen is back, as the other tests expect.
            if (game.CharacterSelectScreen == null)
            {
                _app.Click(game.EntryScreen.QuickPlayButton);
                _app.RunUntil(() => game.CharacterSelectScreen != null && !game.CharacterSelectScreen.IsHidden);
                _app.Click(game.CharacterSelectScreen.BackButton);
                _app.RunUntil(() => !game.EntryScreen.IsHidden);
            }
            return ((CharacterSelectScreen)game.CharacterSelectScreen).CharacterButtons;
        }

        [Fact]
        public void Sky_tiles_are_picked_by_weight()
        {
            // The sky map's tile source, as the map calls it for each tile.
            var pickTile = typeof(BirdVsDroneGame).GetMethod("GetSkyTileNear", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            const int draws = 2400;

            // Tiles are told apart by their texture name and counted.
            var picks = Enumerable.Range(0, draws)
                .Select(i => ((Microsoft.Xna.Framework.Graphics.Texture2D)pickTile.Invoke(_app.Game, new object[] { 0, 0 })).Name)
                .GroupBy(name => name).ToDictionary(g => g.Key, g => g.Count());

            // Weights 2, 2, 2, 3, 2: 2, 2, 2, 3 and 2 draws in 11.
            var expected = new[] { 2, 2, 2, 3, 2 };
            // Each count must be within 120 of its share. Weight 2 gives 2400 x 2 / 11 = 436 in
            // integer division, so 316 to 556; weight 3 gives 654, so 534 to 774.
            for (int tile = 0; tile < expected.Length; tile++)
                Assert.InRange(picks["Backgrounds/Sky/Near/near_sky" + tile], draws * expected[tile] / 11 - 120, draws * expected[tile] / 11 + 120);
        }
    }
}
