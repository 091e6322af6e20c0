using System;
using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;
using Microsoft.Xna.Framework;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// Steering with the mouse (the tap of the saved control method), targeting, and the first-game tutorial.
    /// </summary>
    [Collection("game")]
    public class SteeringTests
    {
        readonly GameFixture _app;

        public SteeringTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        BirdVsDroneGame Game => _app.Game;

        /// <summary>
        /// The only enemy in the sky, until the next enemy count, put on screen 300 px across and
        /// 800 px along from the bird, toward the world's middle on each axis: out of the bird's
        /// reach for a while, and far inside the world, where neither the bug nor a click on it
        /// is wrapped round to the opposite edge. It stays there: a pooled bug keeps the AI
        /// player of its last life, which is taken away.
        /// </summary>
        Bug BugBesideTheBird(out Vector2 spot)
        {
            _app.EmptySky();
            var bug = Bug.CreateBug(Game);
            Game.NewSpriteBaseHelper(bug, Game.World);
            var bird = Game.PlayerShip.PixelWorldPosition;
            var middle = Game.PixelWorldBoundary.Center.ToVector2();
            spot = bird + new Vector2(bird.X < middle.X ? 300 : -300, bird.Y < middle.Y ? 800 : -800);
            bug.PixelWorldPosition = spot;
            bug.PhysicalBody.LinearVelocity = Vector2.Zero;
            bug.Player = null;
            Game.AddPhysicalSprite(bug);
            _app.RunFrames(1);
            return bug;
        }

        [Fact]
        public void New_data_steers_by_tapping_a_method_the_game_handles()
        {
            var method = new BirdVsDroneData().ChosenControlMethod;

            Assert.Equal(GamePlayer.TouchControlMethod.HomingInStyle, method);
            Assert.Equal(Microsoft.Xna.Framework.Input.Touch.GestureType.None, Game.HumanPlayer.SupportedGestures);
        }

        [Fact]
        public void A_click_on_the_sky_turns_the_bird_toward_it()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.RunFrames(60);   // the camera settles on the bird
            _app.EmptySky();
            var bird = Game.PlayerShip;

            _app.Click(() => bird.PixelWorldPosition + new Vector2(400, 600));

            // Toward the click, below and to the right, give or take how far the bird flew meanwhile.
            Assert.Null(bird.TargetEnemy);
            Assert.InRange(bird.TargetRotation, 0.98f - 0.4f, 0.98f + 0.4f);
            _app.RunUntil(() => Math.Abs(bird.TargetRotation - bird.Rotation) < 0.001f, 60);   // 5° an update: half a turn in 36
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void The_camera_follows_the_bird_a_few_pixels_ahead()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.EmptySky();
            Game.PlayerShip.TargetRotation = 0;   // east: the camera leads 4.5 px that way
            _app.RunUntil(() => Math.Abs(Game.Camera.PositionOffsetInWorldPixels.X - 4.5f) < 0.1f, 120);

            // Give or take how far the bird flies in a frame.
            Assert.InRange(Vector2.Distance(Game.Camera.Position, Game.PlayerShip.PixelWorldPosition), 0, 40);
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void A_sprite_is_found_at_its_nearest_place_round_the_wrapping_world()
        {
            var centre = Game.Camera.ConvertScreenToWorldPixel().Center.ToVector2();
            var width = Game.PixelWorldBoundary.Width;
            var offScreen = centre + new Vector2(width * 0.4f, 0);   // past the screen's edge, within half the world
            var roundTheEdge = centre + new Vector2(width * 0.6f, 0);

            Assert.Equal(offScreen, TextureSprite.GetWrappedPixelWorldPosition(offScreen, Game));
            Assert.Equal(roundTheEdge - new Vector2(width, 0), TextureSprite.GetWrappedPixelWorldPosition(roundTheEdge, Game));
        }

        [Fact]
        public void A_click_on_a_bug_targets_it_with_the_crosshairs()
        {
            _app.Play(PlayerCharacters.Sunny);
            _app.RunFrames(60);   // the camera settles on the bird
            var bug = BugBesideTheBird(out var spot);

            _app.Click(() => spot);

            Assert.Same(bug, Game.PlayerShip.TargetEnemy);
            Assert.Same(bug, Game.Crosshairs.GetTarget());
            _app.QuitToEntryScreen();
        }

        [Fact]
        public void A_game_after_run_tutorial_next_game_takes_the_player_through_the_tutorial()
        {
            _app.Click(Game.EntryScreen.SettingsButton);
            _app.Click(Game.SettingsScreen.ReplayTutorial);
            Assert.True(Game.GameData.ReplayTutorial);
            _app.Click(Game.SettingsScreen.BackButton);
            _app.Click(Game.EntryScreen.QuickPlayButton);
            _app.RunUntil(() => Game.GameState == GameStateEnum.Running);
            _app.RunFrames(60);   // the camera settles on the bird
            var tip = ((GamePlayOverlayScreen)Game.GameplayScreen).PlayTip;
            Func<Vector2> sky = () => Game.PlayerShip.PixelWorldPosition + new Vector2(0, -600);

            _app.RunFrames(2);
            Assert.Equal("tap the sky to fly in that direction.", tip.Label);
            _app.Click(sky);
            Assert.Equal("good! try again.", tip.Label);
            _app.Click(sky);
            Assert.Equal("tap the button for a burst of speed.", tip.Label);
            _app.Click(Game.GameplayScreen.OnScreenAbilityButton);
            Assert.Equal("tap on bugs to target and catch them.", tip.Label);
            _app.RunUntil(() => Game.Aliens.Any());   // the sky's first bugs; the next enemy count is 250 updates away
            for (int eaten = 1; eaten <= 3; eaten++)
            {
                var bug = BugBesideTheBird(out var spot);
                _app.Click(() => spot);
                bug.PixelWorldPosition = Game.PlayerShip.PixelWorldPosition;
                _app.RunUntil(() => bug.IsRemoved);
                _app.RunFrames(2);
                if (eaten == 1)
                    Assert.Equal("yum! target one more and catch it.", tip.Label);
                if (eaten == 2)
                {
                    Assert.Equal("watch out for the drones. good luck!", tip.Label);
                    _app.RunUntil(() => Game.Aliens.OfType<Drone>().Any());
                }
            }

            Assert.True(tip.IsHidden);
            Assert.False(Game.GameData.ReplayTutorial);
            _app.QuitToEntryScreen();
        }
    }
}
