/*
 * Exercises gameplay in one shared running game: each test is built from the entry screen, starts
 * a run with a character, advances it with RunFrames or RunUntil, and sometimes places sprites by
 * hand before asserting on score, state, screens or timing. Every test quits back to the entry
 * screen, so the next test in the "game" collection starts from the same place. Enemies are placed
 * directly on or ahead of the bird to force a collision without steering.
 */
using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Abilities;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// Playing a game: the bird flies and scores, eats bugs, dies on a drone, boosts, fires, pauses.
    /// </summary>
    [Collection("game")]
    public class GameplayTests
    {
        /// <summary>
        /// One fixture instance is shared by every test in the "game" collection, which xUnit runs
        /// one at a time, so game state carries over from test to test.
        /// </summary>
        readonly GameFixture _app;

        public GameplayTests(GameFixture app)
        {
            _app = app;
            // A fresh test object is built for every test, so this puts the game back on the entry
            // screen even if the previous test stopped partway through a run.
            _app.ReturnToEntryScreen();
        }

        BirdVsDroneGame Game => _app.Game;

        /// <summary>
        /// Puts an enemy right on top of the bird so the collision happens within the next frames;
        /// the order is helper, then placement, then adding it to the game.
        /// </summary>
        Enemy Arrive(Enemy enemy)
        {
            Game.NewSpriteBaseHelper(enemy, Game.World);
            enemy.PhysicalBody.Position = Game.PlayerShip.PhysicalBody.Position;
            Game.AddPhysicalSprite(enemy);
            return enemy;
        }

        [Fact]
        public void A_game_flies_the_bird_and_adds_score_over_time()
        {
            _app.Play(PlayerCharacters.Sunny);
            var bird = (Bird)Game.PlayerShip;
            var start = bird.PixelWorldPosition;

            // Waits for both a score of at least 20 and more than 100 pixels flown from the start,
            // measured by Vector.
            _app.RunUntil(() => Game.CurrentScore >= 20 && Vector(start, bird.PixelWorldPosition) > 100);   // a bug eaten on the way adds score sooner

            Assert.Same(Game.HumanPlayer, bird.Player);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void Eating_a_bug_scores_and_drops_coins()
        {
            _app.Play(PlayerCharacters.Sunny);
            // One frame passes before the bug is placed, so the enemies spawned at start are in
            // the sky before the score and coins are read.
            _app.RunFrames(1);   // the enemies of the game's start join the sky, a few perhaps on the bird
            var bug = Arrive(Bug.CreateBug(Game));
            var (score, coins) = (Game.CurrentScore, Game.CurrentCoinTally);

            _app.RunUntil(() => bug.IsRemoved);

            // The score may also grow from flying time, so it is checked as at least the bug's
            // points, while the coins must rise by exactly the bug's value.
            Assert.True(Game.CurrentScore >= score + bug.PointsWhenKilled);
            Assert.Equal(coins + bug.CoinValue, Game.CurrentCoinTally);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void A_drone_that_hits_the_bird_kills_it_and_ends_the_game()
        {
            var data = (BirdVsDroneData)Game.GameData;
            // Total time played is read before the run so the game-over bookkeeping can be shown
            // to have added to it.
            var timePlayed = data.TotalTimePlayed;
            _app.Play(PlayerCharacters.Sunny);
            // Thirty frames let the run settle before the drone is dropped onto the bird.
            _app.RunFrames(30);
            var bird = (Bird)Game.PlayerShip;

            Arrive(Drone.CreateDrone(Game));
            _app.RunUntil(() => bird.ShipState == TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>.ShipStateEnum.Dying);
            // The bird first reaches Dying, and only after that does the game-over screen appear.
            _app.RunUntil(() => !Game.GameOverScreen.IsHidden);

            Assert.Same(bird.ExplodingAnimation, bird.CurrentAnimation);
            Assert.True(bird.ExplodingAnimation.IsAtEnd);
            Assert.True(data.TotalTimePlayed > timePlayed);
            // Behind the game-over screen, the game is back in the Demo state.
            Assert.Equal(GameStateEnum.Demo, Game.GameState);
            // Score, best, stars, XP, rank and next level are all on the screen.
            var gameOver = (GameOverScreen)Game.GameOverScreen;
            // Item1 of the returned tuple is the rectangle; each value counts as shown when its
            // centre lies inside the screen's rectangle.
            var screen = gameOver.GetDestinationRectangle().Item1;
            Assert.All(new UIControl[] { gameOver.YourScoreValue, gameOver.BestScoreValue, gameOver.CoinsEarntValue, gameOver.XPValue, gameOver.RankValue, gameOver.NextLevelValue },
                value => Assert.True(screen.Contains(value.GetDestinationRectangle().Item1.Center)));
            _app.Click(Game.GameOverScreen.BackButton);
            _app.RunUntil(() => !Game.EntryScreen.IsHidden);
        }

        [Fact]
        public void A_boost_speeds_the_bird_up_for_its_duration_then_ends()
        {
            _app.Play(PlayerCharacters.Sunny);
            var bird = (Bird)Game.PlayerShip;
            var gameplay = Game.GameplayScreen;

            _app.Click(gameplay.OnScreenAbilityButton);
            var boosted = bird.GetMaximumSpeed(Game.GameTimeThisUpdate);
            Assert.Equal(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>.ShipStateEnum.SpecialAbility, bird.ShipState);
            // Compared to three decimal places; for example, a base speed of 4 with a factor of
            // 1.5 must read 6.000.
            Assert.Equal(bird.MaxBaseSpeed * bird.BirdCharacter.SpeedIncreaseFactor, boosted, 3);

            _app.RunUntil(() => bird.ShipState == TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>.ShipStateEnum.Flying);
            // The boost must end between 1000 and 1200 ms of game time after it started; the upper
            // slack allows for the frame on which Flying is first seen.
            Assert.InRange(Game.GameTimeThisUpdate.TotalGameTime.TotalMilliseconds - bird.SpecialAbilityStartTime, 1000, 1200);
            Assert.Equal(bird.MaxBaseSpeed, bird.GetMaximumSpeed(Game.GameTimeThisUpdate), 3);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void Pause_shows_the_paused_screen_and_play_returns_to_the_running_game()
        {
            _app.Play(PlayerCharacters.Sunny);

            _app.Click(Game.GameplayScreen.PauseButton);
            Assert.Equal(GameStateEnum.Paused, Game.GameState);
            Assert.False(Game.PausedScreen.IsHidden);
            // Pausing swaps the gameplay screen for the paused screen.
            Assert.True(Game.GameplayScreen.IsHidden);

            _app.Click(Game.PausedScreen.PlayButton);
            Assert.Equal(GameStateEnum.Running, Game.GameState);
            Assert.False(Game.GameplayScreen.IsHidden);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void A_shot_that_misses_expires_after_its_life_span_with_a_small_explosion()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.RunFrames(1);   // the enemies of the game's start join the sky
            // With no enemies left, the fireball can only end by running out its life span.
            _app.EmptySky();
            var bird = (Bird)Game.PlayerShip;
            var fireball = BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(Game, Game.World, Game.Content, bird);

            fireball.TriggerSpecialAbility(bird, Game.GameTimeThisUpdate);
            _app.RunFrames(1);
            // The launch time is taken one frame after the trigger, which is why the range below
            // reaches 100 ms under the life span.
            var launched = Game.GameTimeThisUpdate.TotalGameTime.TotalMilliseconds;
            _app.RunUntil(() => fireball.IsRemoved);

            Assert.Equal(SpriteBase.SpriteRemovedReason.TooOld, fireball.IsRemovedReason);
            // Allowed window: 100 ms before to 200 ms after SHIP_BULLET_LIFESPAN_MS, counted from
            // the frame after launch.
            Assert.InRange(Game.GameTimeThisUpdate.TotalGameTime.TotalMilliseconds - launched, Constants.SHIP_BULLET_LIFESPAN_MS - 100, Constants.SHIP_BULLET_LIFESPAN_MS + 200);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void Destroying_the_final_boss_with_the_birds_fire_rolls_the_ending()
        {
            var data = (BirdVsDroneData)Game.GameData;
            // XP and the purchase flag are changed to make Blaze playable, so their values are
            // saved here and put back in finally.
            var (xp, purchased) = (data.XP, data.IsPurchased);
            data.XP = PlayerCharacters.Blaze.UnlockNumber;
            data.IsPurchased = true;
            try
            {
                _app.Play(PlayerCharacters.Blaze);
                _app.RunFrames(1);   // the enemies of the game's start join the sky
                // The bird must finish turning first, or the boss placed along its heading would
                // drift out of the line of fire.
                _app.RunUntil(() => System.Math.Abs(Game.PlayerShip.TargetRotation - Game.PlayerShip.Rotation) < 0.001f);   // the bird has turned to its heading, long before the next enemy count
                _app.EmptySky();   // nothing but the boss in the line of fire
                var bird = (Bird)Game.PlayerShip;
                var boss = DroneBoss.CreateDroneBoss(Game, 7);  // the seventh boss is the black, final one
                Game.NewSpriteBaseHelper(boss, Game.World);
                // Places the boss 70 units along the bird's heading; at rotation 0 that is 70 to
                // the right at the same height.
                boss.PhysicalBody.Position = bird.PhysicalBody.Position + 70 * new Microsoft.Xna.Framework.Vector2((float)System.Math.Cos(bird.Rotation), (float)System.Math.Sin(bird.Rotation));
                // A still boss stays in the line of fire until the shot arrives.
                boss.PhysicalBody.LinearVelocity = Microsoft.Xna.Framework.Vector2.Zero;
                boss.HealthPercentage = 1;   // one hit from its end
                Game.AddPhysicalSprite(boss);

                bird.FireSpecialAbility(Game.GameTimeThisUpdate);   // as the fire button does
                _app.RunUntil(() => Game.GameState == GameStateEnum.Ending);

                Assert.True(boss.IsRemoved);
                Assert.Equal("you did it!", Game.GameplayScreen.PopupMessage.Label);
                // The first popup is replaced by the closing line while the ending plays.
                _app.RunUntil(() => Game.GameplayScreen.PopupMessage.Label == "the sky is yours!", 400);
                Assert.Equal(bird, Game.PlayerShip);
            }
            finally
            {
                // Quitting comes before restoring the data, so the run ends with the values the
                // test set.
                _app.QuitToEntryScreen();
                data.XP = xp;
                data.IsPurchased = purchased;
            }
        }

        /// <summary>
        /// Returns the distance between two points, not a vector.
        /// </summary>
        static float Vector(Microsoft.Xna.Framework.Vector2 a, Microsoft.Xna.Framework.Vector2 b) => (a - b).Length();
    }
}
