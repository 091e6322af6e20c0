/*
 * Drops a stationary, non-aggressive mine behind the bird, taken from the sprite pool like other
 * bird shots. The mine has zero velocity and density. A collision the base accepts spawns a small
 * explosion and sets a flag. Removal spawns a tiny explosion only while that flag is unset, and
 * Initialise clears it for each reuse.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Explosions;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
	public partial class BirdMineAbilitySprite : BulletAbilitySprite
	{
		private bool _exploded;

		protected BirdMineAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, Bird bird)
			: base(game, world, content, bird, BulletDirection.Forward)
		{
			LifeSpanMilliseconds = Constants.SHIP_MINE_LIFESPAN_MS;
		}

		public override float BulletVelocity
		{
			get { return 0f; }
		}

		public override bool UsesSpritePool
		{
			get { return true; }
		}

		public static BirdMineAbilitySprite CreateBirdMineAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, Bird bird)
		{
			var sprite = SpriteBase.GetFreeSprite(typeof(BirdMineAbilitySprite)) as BirdMineAbilitySprite;
			if (sprite == null)
			{
				sprite = new BirdMineAbilitySprite(game, world, content, bird);
			}
			else
			{
				// A reused mine is rebound to the requesting bird and its world; the constructor
				// does this for a new one.
				sprite.Sprite = sprite._spriteWithThisAbility = bird;
				sprite.PhysicalWorld = world;
			}

			return sprite;
		}

		public override Category PhysicalCategory
		{
			get { return Constants.PhysicalCategories.FriendlyFire; }
		}

		public override float Density
		{
			get { return 0f; }
		}

		public override float Radius
		{
			get { return Constants.MINE_RADIUS; }
		}

		public override bool IsAggressive
		{
			get { return false; }
		}

		protected override Body CreatePhysicalBody()
		{
			// The body starts at the origin; DoAbility in the base class then moves it to the
			// spawn point.
			return SpriteBodyFactory.CreateCircle(this,
				this.PhysicalWorld,
				this.Radius,
				this.Density,
				Vector2.Zero,
				BodyType.Dynamic,
				null);
		}

		protected override Vector2 BulletPhysicalStartingPoint()
		{
			// Subtracting the facing vector places the mine behind the bird, 1.2 bird radii plus
			// the mine's radius from its centre, so the two circles start apart.
			var mineSpawnPos = this.Sprite.PhysicalBody.Position - this.Sprite.DrawRotationVector * (1.2f * this.Sprite.SpritePhysicalRadius + this.Radius);

			return new Vector2(mineSpawnPos.X, mineSpawnPos.Y);
		}

		public override void OnRemoved()
		{
			if (!_exploded)
			{
				var explosion = this.Game.NewSpriteBaseHelper(TinyExplosion.CreateTinyExplosion(this.Game), this.Game.World);
				explosion.PhysicalBody.Position = this.PhysicalBody.Position;
				this.Game.AddPhysicalSprite(explosion);
			}

			base.OnRemoved();
		}

		protected override bool PhysicalBody_OnCollision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
		{
			// Only a collision the base accepts, signalled by true, explodes the mine.
			bool onCollisionResult = base.PhysicalBody_OnCollision(fixtureA, fixtureB, contact);
			if (onCollisionResult)
			{
				var explosion = this.Game.NewSpriteBaseHelper(SmallExplosion.CreateSmallExplosion(this.Game), this.Game.World);
				explosion.PhysicalBody.Position = this.PhysicalBody.Position;
				this.Game.AddPhysicalSprite(explosion);

				_exploded = true;
			}

			return onCollisionResult;
		}

		public override void Initialise()
		{
			_exploded = false;
			if (this.CurrentAnimation == null)
			{
				// Built once per pooled sprite: a spinning mine body with a flashing light layered
				// on it as a child animation.
				var singleStaticMine = new SingleSpriteAnimation(this,
					this.Content.Load<Texture2D>("Sprites/Mine/mine"), 0, 1, false);
				singleStaticMine.RotationsPerSecond = 5;
				var singleStaticMineCompositeAnimation = new CompositeSpriteAnimation(singleStaticMine);
				var flashingRedLights = new SingleSpriteAnimation(this,
					this.Content.Load<Texture2D>("Sprites/Mine/mine_light"), 100, 2, true);
				singleStaticMineCompositeAnimation.AddChildAnimation(flashingRedLights);

				this.CurrentAnimation = singleStaticMineCompositeAnimation;
			}
			base.Initialise();
		}
	}
}
