using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// Collisions between the game's sprites, set up by the game, in a world of their own beside the running game's.
    /// </summary>
    [Collection("game")]
    public class PhysicsRulesTests
    {
        readonly GameFixture _app;

        public PhysicsRulesTests(GameFixture app)
        {
            _app = app;
            _app.ReturnToEntryScreen();
        }

        // The bird and the drone with their constructors opened. Their factories hand out pooled
        // sprites the running game removed, and those keep their bodies in the game's world.
        sealed class NewBird : Bird
        {
            public NewBird(BirdVsDroneGame game) : base(game, PlayerCharacters.Sunny) { }
        }

        sealed class NewDrone : Drone
        {
            public NewDrone(PhysicsGame game) : base(game) { }
        }

        [Theory]
        [InlineData("drone", true)]
        [InlineData("crosshairs", false)]   // drawn over a target, it touches nothing
        public void The_bird_collides_only_with_sprites_whose_categories_meet_its_own(string other, bool collides)
        {
            var game = _app.Game;
            var world = new World(Vector2.Zero);
            var bird = game.NewSpriteBaseHelper(new NewBird(game), world);
            var sprite = game.NewSpriteBaseHelper(other == "drone" ? new NewDrone(game) : (SpriteBase)new Crosshairs(game), world);
            bird.PixelWorldPosition = new Vector2(100, 100);
            sprite.PixelWorldPosition = new Vector2(110, 100);
            int reports = 0;
            bird.PhysicalBody.OnCollision += (own, with, contact) => { reports++; return true; };
            sprite.PhysicalBody.OnCollision += (own, with, contact) => { reports++; return true; };

            world.Step(1 / 60f);

            Assert.Equal(collides ? 2 : 0, reports);
        }
    }
}
