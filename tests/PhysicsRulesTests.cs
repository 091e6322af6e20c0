using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Abilities;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// Collisions between the game's sprites, set up by the game, in a world of their own beside the running game's, and
    /// the abilities and enemies that the pools hand out again.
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

        sealed class NewBug : Bug
        {
            public NewBug(PhysicsGame game) : base(game) { }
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

        [Fact]
        public void An_enemy_set_up_again_takes_its_new_colour_and_handles_a_contact_once()
        {
            var game = _app.Game;
            var world = new World(Vector2.Zero);
            var bird = game.NewSpriteBaseHelper(new NewBird(game), world);
            var bug = (Bug)game.NewSpriteBaseHelper(new NewBug(game), world);
            for (int i = 0; i < 20; i++)   // colours are drawn at random
            {
                bug.Initialise();
                Assert.Equal(((CompositeSpriteAnimation)bug.CurrentAnimation).MainAnimation.Color, bug.Color);
            }
            bird.PixelWorldPosition = new Vector2(100, 100);
            bug.PixelWorldPosition = new Vector2(110, 100);
            var health = bug.HealthPercentage;

            world.Step(1 / 60f);

            Assert.Equal(health - bug.BaseHitDamagePercent, bug.HealthPercentage);
        }

        [Fact]
        public void A_pooled_ability_belongs_to_the_bird_asking_and_one_refused_for_its_delay_leaves_the_bird_as_it_was()
        {
            var game = _app.Game;
            var world = new World(Vector2.Zero);
            var first = (Bird)game.NewSpriteBaseHelper(new NewBird(game), world);
            var second = (Bird)game.NewSpriteBaseHelper(new NewBird(game), world);
            var now = game.GameTimeThisUpdate;
            var soon = new GameTime(now.TotalGameTime + System.TimeSpan.FromMilliseconds(10), now.ElapsedGameTime);

            var fireball = BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(game, world, game.Content, first);
            fireball.IsRemoved = true;
            var pooled = BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(game, world, game.Content, second);
            Assert.Same(second, pooled.Sprite);

            // The first bird fires a missile; the same missile, handed to the second bird, is not
            // held back by the first bird's 250 ms between missiles.
            var missile = BirdHomingMissileAbilitySprite.CreateBirdHomingMissileAbilitySprite(game, world, game.Content, first, 250);
            missile.TriggerSpecialAbility(first, now);
            game.RemovePhysicalSprite(missile);
            _app.RunFrames(1);
            missile = BirdHomingMissileAbilitySprite.CreateBirdHomingMissileAbilitySprite(game, world, game.Content, second, 250);
            missile.TriggerSpecialAbility(second, soon);
            Assert.False(missile.IsRemoved);

            pooled.TriggerSpecialAbility(second, now);
            second.ShipState = Bird.ShipStateEnum.Flying;
            pooled.TriggerSpecialAbility(second, soon);   // within the bird's 100 ms between shots
            Assert.Equal(Bird.ShipStateEnum.Flying, second.ShipState);
        }
    }
}
