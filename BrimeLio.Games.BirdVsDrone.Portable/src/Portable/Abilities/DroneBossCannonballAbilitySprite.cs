/*
 * A drone boss's cannonball. The factory reuses a pooled instance or builds one, and either way
 * binds it to the boss. Firing runs through the bullet base, which launches the shot along the
 * turret vector from the boss's nozzle. Each trigger also spawns a small explosion, heard only
 * near the player.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Explosions;
using FarseerPhysics;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
	public partial class DroneBossCannonballAbilitySprite : BulletAbilitySprite
	{
		/// <summary>
		/// Supplies the nozzle start point, while the direction comes from _spriteWithThisAbility,
		/// which the base trigger resets to the firing source.
		/// </summary>
		private DroneBoss _boss;
		/// <summary>
		/// Set only by the constructor, so a pooled cannonball keeps the game it was built with.
		/// </summary>
		private BirdVsDroneGame _game;

		protected DroneBossCannonballAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, DroneBoss droneBoss)
			: base(game, world, content, droneBoss, BulletDirection.Forward)
		{
			_boss = droneBoss;
			_game = game;
			// Runs after the base constructor, so it replaces the bird-bullet lifespan set there.
			LifeSpanMilliseconds = Constants.ENEMY_BULLET_LIFESPAN_MS;
		}

		public override bool UsesSpritePool
		{
			get { return true; }
		}

		public static DroneBossCannonballAbilitySprite
			CreateDroneBossCannonballAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, DroneBoss droneBoss)
		{
			var sprite = SpriteBase.GetFreeSprite(typeof(DroneBossCannonballAbilitySprite)) as DroneBossCannonballAbilitySprite;
			if (sprite == null)
			{
				sprite = new DroneBossCannonballAbilitySprite(game, world, content, droneBoss);
			}
			// A pooled cannonball leaves from the nozzle of the boss firing it.
			sprite._boss = droneBoss;

			return sprite;
		}

		public override Category PhysicalCategory
		{
			get { return Constants.PhysicalCategories.EnemyFire; }
		}

		public override void TriggerSpecialAbility(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> source, GameTime gameTime)
		{
			// The explosion below is made whether or not the base launched the shot.
			base.TriggerSpecialAbility(source, gameTime);
			// Explosion is created each trigger; its sound plays only within 1000 pixels, wrapped,
			// of the player.
			var explosion = (Explosions.SmallExplosion)this.Game.NewSpriteBaseHelper(SmallExplosion.CreateSmallExplosion(this.Game), this.Game.World);

			var dist = BirdHomingMissileAbilitySprite.GetWrappedDistanceBetweenSprites(this, _game.PlayerShip);
			if (dist.Length() < 1000)
			{
				explosion.PlaySound(1f);
			}

			// Only added to the world when a body exists.
			if (this.PhysicalBody != null)
			{
				explosion.PhysicalBody.Position = this.PhysicalBody.Position;
				this.Game.AddPhysicalSprite(explosion);
			}
		}

		protected override Vector2 GetBulletVector()
		{
			// Direction follows the turret, not the boss's rotation.
			return (_spriteWithThisAbility as DroneBoss).GetTurretRotationVector();
		}

		protected override Vector2 BulletPhysicalStartingPoint()
		{
			// The nozzle position is in display units and is converted to physics units.
			return ConvertUnits.ToSimUnits(this._boss.GetNozzlePosition());
		}

		public override float Radius
		{
			get { return Constants.BULLET_RADIUS; }
		}

		public override float Density
		{
			get { return Constants.BULLET_DENSITY; }
		}

		public override float BulletVelocity
		{
			// Multiplied by the normalised turret vector: a turret vector (3,4) becomes (0.6,0.8),
			// giving a velocity of (39,52).
			get { return 65f; }
		}

		public override void Initialise()
		{
			// The animation is built once per instance, so a reused pooled sprite keeps its loaded
			// texture.
			if (this.CurrentAnimation == null)
			{
				this.CurrentAnimation = new SingleSpriteAnimation(this,
				                    base.Content.Load<Texture2D>("Sprites/DroneBoss/cannonball"), 0, 1, false);
			}
			base.Initialise();
		}
	}
}
