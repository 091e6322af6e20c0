/*
 * Shared base for enemy sprites: a dynamic circular Farseer body in the enemy category that
 * collides with the bird, friendly fire and other enemies, with no special abilities of its own.
 * Subclasses supply the character, the kill-on-contact rule and the points. The collision handler
 * damages the enemy when it touches the bird (if the subclass allows it) or a bullet ability
 * sprite, and removes it once health reaches zero. When a drone touches a bug, it removes the bug.
 * Maximum speed rises by a fixed factor once the score passes a threshold.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Portable.Sprites
{
	public abstract class Enemy : TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>
	{
		public Enemy(PhysicsGame game)
			: base(game)
		{
		}

		public override void Initialise()
		{
			// The body is created only once, so a pooled enemy that runs Initialise again keeps
			// its existing body.
			if (this.PhysicalBody == null)
			{
				this.PhysicalBody = SpriteBodyFactory.CreateCircle(this,
					this.PhysicalWorld, this.PhysicalRadius, this.Density,
					Vector2.Zero, FarseerPhysics.Dynamics.BodyType.Dynamic);
			}

			base.Initialise();

			// Subscribed after base.Initialise, so the handler is attached to whatever body the
			// base setup leaves in place, once however often Initialise runs.
			this.PhysicalBody.OnCollision -= PhysicalBody_OnCollision;
			this.PhysicalBody.OnCollision += PhysicalBody_OnCollision;
		}

		public virtual int CoinValue
		{
			get { return 1; }
		}

		public override FarseerPhysics.Dynamics.Category PhysicalCategory
		{
			get
			{
				return Constants.PhysicalCategories.EnemySprite;
			}
		}

		/// <summary>
		/// Enemies hit the bird, each other and the bird's shots.
		/// </summary>
		public override FarseerPhysics.Dynamics.Category CollidesWith
		{
			get
			{
				return Constants.PhysicalCategories.FriendlySprite |
					Constants.PhysicalCategories.FriendlyFire |
					Constants.PhysicalCategories.EnemySprite;
			}
		}

		public float PhysicalRadius
		{
			get 
			{
				return Constants.ENEMY_PHYSICAL_RADIUS;
			}
		}

		public float Density
		{
			get { return Constants.ENEMY_DENSITY; }
		}

		public float MaximumSpeed
		{
			get { return Constants.ENEMY_MAX_SPEED; }
		}

		public override float FullHealthPercent
		{
			get { return 99.0f; }
		}

		public override float SpritePhysicalRadius
		{
			get { return Constants.ENEMY_PHYSICAL_RADIUS; }
		}

		// Only use abstract if there is more than one enemy type
		public abstract Characters.EnemyCharacter EnemyCharacter 
		{ 
			get; 
		}

		public override float BaseHitDamagePercent
		{
			get { return Constants.ENEMY_BASE_HIT_DAMAGE_PCT; }
		}

		public override int SpecialAbilityDelay
		{
			get { return Constants.ENEMY_SHOT_DELAY_MS; }
		}

		public override float AccelerationForce
		{
			get { return Constants.ENEMY_ACCELERATION_FORCE; }
		}

		/// <summary>
		/// Whether the enemy takes damage when it collides with the bird
		/// </summary>
		public abstract bool IsKilledByPlayerCollision
		{
			get;
		}

		// Only use abstract if enemies have different health take amounts
		public override float SpecialAbilityHealthCost
		{
			get { return 0f; }
		}

		// Only use abstract if enemies have different poison values
		public override float PoisonHealthPoints
		{
			get 
			{
				return 0f; 
			}
		}

		public abstract int PointsWhenKilled
		{
			get;
		}

		public override AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] GetSpecialAbilities(
			TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> sprite)
		{
			return null;
		}

		public override float GetMaximumSpeed(GameTime gameTime)
		{
			float speed = this.MaximumSpeed;
			// The comparison is strict, so a score exactly equal to ENEMY_SPEED_INCREASE_SCORE
			// still gives the unboosted speed. The cast expects the game to be a BirdVsDroneGame.
			if ((this.Game as BirdVsDroneGame).CurrentScore > Constants.ENEMY_SPEED_INCREASE_SCORE)
			{
				speed *= Constants.ENEMY_SPEED_INCREASE_FACTOR;
			}

			return speed;
		}

		/// <summary>
		/// Empty, so an enemy fires nothing through this method unless a subclass overrides it.
		/// </summary>
		public override void FireSpecialAbility(GameTime gameTime)
		{
		}

		#region Physics

		private bool PhysicalBody_OnCollision(
			FarseerPhysics.Dynamics.Fixture thisFixture, 
			FarseerPhysics.Dynamics.Fixture otherFixture, 
			FarseerPhysics.Dynamics.Contacts.Contact contact)
		{
			var bodyA = thisFixture.Body as SpriteBody;
			var bodyB = otherFixture.Body as SpriteBody;

			return this.PhysicalBody_OnCollision(bodyA.Sprite, bodyB.Sprite);
		}

		private bool PhysicalBody_OnCollision(SpriteBase a, SpriteBase b)
		{
			// A missing or removed sprite on either side disables the contact by returning false;
			// otherwise the contact stays enabled whatever happens below.
			bool ignoreCollision = false;
			if (a == null || b == null)
			{
				ignoreCollision = true;
			}
			else if (a.IsRemoved || b.IsRemoved)
			{
				ignoreCollision = true;
			}

			if (ignoreCollision == false)
			{
				var aEnemy = a as Enemy;
				var bEnemy = b as Enemy;

				var aTextureSprite = a as TextureSprite;
				var bTextureSprite = b as TextureSprite;

				if (aTextureSprite != null || bTextureSprite != null)
				{
					var bird = (aTextureSprite as Bird) ?? 
						(bTextureSprite as Bird);
					// Bird contact costs BaseHitDamagePercent only for enemies that opt in through
					// IsKilledByPlayerCollision. An enemy that dies this way is removed without a
					// call to EnemyKilled.
					if (bird != null && this.IsKilledByPlayerCollision)
					{
						this.HealthPercentage -= this.BaseHitDamagePercent;
						if (this.HealthPercentage <= 0)
						{
							this.Game.RemovePhysicalSprite(this, SpriteBase.SpriteRemovedReason.Collision);
						}
					}

					var bulletSprite = (aTextureSprite as Abilities.BulletAbilitySprite) ??
						(bTextureSprite as Abilities.BulletAbilitySprite);
					if (bulletSprite != null)
					{
						// Any bullet ability sprite deals BaseHitDamagePercent and adds 0.2 camera
						// trauma, whether or not the hit kills. On a kill, EnemyKilled receives
						// the enemy from either side of the contact together with the bullet.
						this.HealthPercentage -= this.BaseHitDamagePercent;

						this.Game.Camera.Trauma += 0.2f;

						if (this.HealthPercentage <= 0)
						{
							this.Game.RemovePhysicalSprite(this, SpriteBase.SpriteRemovedReason.Collision);

							(this.Game as BirdVsDroneGame).EnemyKilled(aEnemy ?? bEnemy, bulletSprite);
						}
					}
					else
					{
						// With no bird and no bullet involved, only a bug meeting a drone has an
						// effect: the bug is removed whatever its health, and the drone is passed
						// to EnemyKilled as the killer. Other enemy pairs simply collide.
						if (bird == null)
						{
							var drone = (aTextureSprite as Drone) ?? 
								(bTextureSprite as Drone);
							var killedBug = (aTextureSprite as Bug) ?? 
								(bTextureSprite as Bug);

							if (killedBug != null && drone != null)
							{
								this.Game.RemovePhysicalSprite(killedBug, SpriteBase.SpriteRemovedReason.Collision);

								(this.Game as BirdVsDroneGame).EnemyKilled(killedBug, drone);
							}
						}
					}
				}

				return true;
			}

			return false;
		}

		#endregion
	}
}
