/*
 * Represents the player's bird as a pooled, physics-backed sprite whose animations, speed, turn
 * rate, stamina and special abilities come from the BirdCharacter it is created with. CreateBird
 * either builds a new Bird or resets a pooled one for a new character. Initialise then creates the
 * circular Farseer body, hooks its collision handler and loads the animations. Each Update ends a
 * timed special ability and switches to the explosion, while the ShipState getter itself turns
 * zero health into Dying and then Dead. Collisions with enemies and enemy fire are passed to the
 * game with the health amount that applies to the bird.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Abilities;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using SpriteBody = BrimeLio.Games.BaseClasses.Portable.Sprites.SpriteBody;

namespace BrimeLio.Games.BirdVsDrone.Portable.Sprites
{
	public class Bird : TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>
	{
		private double _delay;
		/// <summary>
		/// Backing value for ShipState; the getter overwrites it with Dying or Dead whenever health
		/// is at or below zero.
		/// </summary>
		private ShipStateEnum _shipState;

		/// <summary>
		/// Constructor to create the Sprite
		/// </summary>
		/// <param name="game">base game class</param>
		/// <param name="playerCharacter"></param>
		protected Bird(BirdVsDroneGame game, GameCharacter playerCharacter)
			: base(game)
		{
			this.Game = game;
			// The cast throws InvalidCastException if the character passed in is not a
			// BirdCharacter.
			this.BirdCharacter = (BirdCharacter)playerCharacter;
			this.CurrentHealthPercent = Constants.SHIP_FULL_HLTH_PCT;
		}

		public override bool UsesSpritePool
		{
			// Marks Bird as pooled; CreateBird asks the pool for a free Bird before it constructs
			// a new one.
			get { return true; }
		}

		public static Bird CreateBird(BirdVsDroneGame game, GameCharacter playerCharacter)
		{
			// On the constructor path, animations are loaded later by Initialise. On the reuse
			// path, state, health and animations must be reset here because they still belong to
			// the previous character.
			var bird = SpriteBase.GetFreeSprite(typeof(Bird)) as Bird;
			if (bird == null)
			{
				bird = new Bird(game, playerCharacter);
			}
			else
			{
				bird.BirdCharacter = (BirdCharacter)playerCharacter;
				// Setting Flying and restoring full health together clears the Dying or Dead state
				// the bird may have been released in.
				bird.ShipState = ShipStateEnum.Flying;
				bird.CurrentHealthPercent = Constants.SHIP_FULL_HLTH_PCT;
				bird.LoadAnimations();
				// Reset special abilities so they can load the correct for a new character
				bird._specialAbilitiesCache = null;
			}

			return bird;
		}

		public override void Initialise()
		{
			// The body is a dynamic circle of SHIP_PHYSICAL_RADIUS and SHIP_DENSITY, created at
			// Vector2.Zero.
			this.PhysicalBody = SpriteBodyFactory.CreateCircle(this, 
				this.PhysicalWorld, Constants.SHIP_PHYSICAL_RADIUS, Constants.SHIP_DENSITY,
				Vector2.Zero, BodyType.Dynamic);

			this.PhysicalBody.OnCollision += PhysicalBody_OnCollision;

			// The bird starts aiming at -π/2 radians, a quarter turn away from zero rotation.
			this.TargetRotation = -MathHelper.PiOver2;

			this.LoadAnimations();

			base.Initialise();
		}

		/// <summary>
		/// Pulls all five animations from the current BirdCharacter. ExplodingAnimation is assigned
		/// before CurrentAnimation because the CurrentAnimation setter calls Reset on all five, so
		/// each must already be non-null.
		/// </summary>
		private void LoadAnimations()
		{
			this.StraightAheadAnimation = this.BirdCharacter.GetStraightAheadAnimation(this, this.Content);
			this.RotateLeftAnimation = this.BirdCharacter.GetRotateLeftAnimation(this, this.Content);
			this.RotateRightAnimation = this.BirdCharacter.GetRotateRightAnimation(this, this.Content);
			this.SpeedingAnimation = this.BirdCharacter.GetSpeedingAnimation(this, this.Content);
			this.ExplodingAnimation = this.BirdCharacter.GetExplodingAnimation(this, this.Content);

			this.CurrentAnimation = this.StraightAheadAnimation;
		}

		public override Category CollidesWith
		{
			get 
			{ 
				// Only enemy sprites and enemy fire are in the mask, so Farseer filters out
				// contacts with other friendly sprites and with friendly fire.
				return 
					Constants.PhysicalCategories.EnemySprite |
					Constants.PhysicalCategories.EnemyFire;
			}
		}

		public override Category PhysicalCategory
		{
			get { return Constants.PhysicalCategories.FriendlySprite; }
		}

		public override float FullHealthPercent
		{
			get { return Constants.SHIP_FULL_HLTH_PCT; }
		}

		public override float SpritePhysicalRadius
		{
			get { return Constants.SHIP_PHYSICAL_RADIUS; }
		}

		#region Behaviour

		/// <summary>
		/// The bird-specific state and animation changes run before base.Update, so the base update
		/// sees them in the same frame.
		/// </summary>
		public override void Update(Rectangle screenBounds, GameTime gameTime)
		{
			// A special ability lasts SHIP_SPECIAL_ABILITY_DURATION_MS, then the bird flies on.
			if (this.ShipState == ShipStateEnum.SpecialAbility && gameTime.TotalGameTime.TotalMilliseconds - this.SpecialAbilityStartTime >= Constants.SHIP_SPECIAL_ABILITY_DURATION_MS)
			{
				this.ShipState = ShipStateEnum.Flying;
			}
			// A dying bird explodes, and is dead once the explosion has played.
			if (this.ShipState == ShipStateEnum.Dying && this.CurrentAnimation != this.ExplodingAnimation)
			{
				// Assigning only when the explosion is not already current matters. The setter
				// resets every animation, so reassigning it each frame would restart the
				// explosion, IsAtEnd would never become true, and the bird would stay Dying.
				this.CurrentAnimation = this.ExplodingAnimation;
			}

			base.Update(screenBounds, gameTime);
		}

		public override TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>.ShipStateEnum ShipState
		{
			get
			{
				// Health at or below zero overrides any stored state. The result is written back,
				// so if health later rises above zero, the getter keeps returning that stored
				// Dying or Dead value until something sets ShipState.
				if (this.CurrentHealthPercent <= 0)
				{
					if (this.ExplodingAnimation.IsAtEnd == false)
					{
						this._shipState = ShipStateEnum.Dying;
					}
					else
					{
						this._shipState = ShipStateEnum.Dead;
					}
				}

				return this._shipState;
			}
			set { this._shipState = value; }
		}

		// Birds don't cost to use special ability
		public override float SpecialAbilityHealthCost
		{
			get { return 0.0f; }
		}

		// Bird's don't die right away to just use bullet abilities
		public override float BaseHitDamagePercent
		{
			get { return Constants.SHIP_BASE_HIT_DAMAGE_PCT; }
		}

		public override float TurnRateDegrees
		{
			get
			{
				// For example, a TurnScale of 1.5 turns this bird 1.5 times as fast as
				// SHIP_TURN_RATE.
				return Constants.SHIP_TURN_RATE * this.BirdCharacter.TurnScale;
			}
		}

		/// <summary>
		/// Lazily built ability list for the current character; CreateBird sets it back to null so
		/// a reused bird rebuilds it from its new character.
		/// </summary>
		AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] _specialAbilitiesCache = null;
		private AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] SpecialAbilities
        {
			get
			{
				if (this._specialAbilitiesCache == null)
				{
					this._specialAbilitiesCache = this.GetSpecialAbilities(this);
				}

				return this._specialAbilitiesCache;
			}
        }

        #endregion

        public override float AccelerationForce
		{
			get
			{
				return Constants.SHIP_ACCELERATION_FORCE;
			}
		}

		public override int SpecialAbilityDelay
		{
			get { return Constants.SHIP_SHOT_DELAY_MS; }
		}

		public override ISpriteAnimation StraightAheadAnimation { get; protected set; }

		public override ISpriteAnimation RotateLeftAnimation { get; protected set; }

		public override ISpriteAnimation RotateRightAnimation { get; protected set; }

		public override ISpriteAnimation SpeedingAnimation { get; protected set; }

		public override ISpriteAnimation CurrentAnimation
		{
			get { return base.CurrentAnimation; }
			protected set
			{
				// Every animation is rewound before the switch. This way the new one starts from
				// its first frame, and a previously shown one does not resume midway when chosen
				// again.
				this.StraightAheadAnimation.Reset();
				this.RotateLeftAnimation.Reset();
				this.RotateRightAnimation.Reset();
				this.SpeedingAnimation.Reset();
				this.ExplodingAnimation.Reset();

				base.CurrentAnimation = value;
			}
		}

		public BirdCharacter BirdCharacter { get; private set; }

		public float MaxBaseSpeed
		{
			get
			{
				// For example, a SpeedScale of 0.8 caps the bird at 80% of SHIP_MAX_SPEED before
				// any ability adjusts it.
				return Constants.SHIP_MAX_SPEED * this.BirdCharacter.SpeedScale;
			}
		}

		/// <summary>
		/// The base speed as each ability changes it in turn; a boost multiplies it while it lasts.
		/// </summary>
		public override float GetMaximumSpeed(GameTime gameTime)
		{
			var speed = this.MaxBaseSpeed;
			// Each ability receives the value returned by the previous one, so their effects
			// compound in array order.
			foreach (var ability in this.SpecialAbilities)
			{
				speed = ability.InfluenceMaxSpeed(this, speed);
			}
			return speed;
		}

		/// <summary>
		/// number of milliseconds before losing (possibly fractional) health.
		/// Balance this based around estimations on how long it will take to go three
		/// screens, with a few slower screens that might require the use of power ups
		/// to increase health drop delay or rate of power ups that give health.
		/// </summary>
		public double HealthDropDelay
		{
			// A higher StaminaScale lengthens the delay; with a scale of 2 the bird goes twice as
			// long between health drops.
			get { return Constants.SHIP_BASE_HEALTH_DROP_DELAY * this.BirdCharacter.StaminaScale; }
		}

		/// <summary>
		/// percentage health to lose when health drop delay elapsed
		/// </summary>
		public float HealthDropPercent
		{
			get { return Constants.SHIP_BASE_HEALTH_DROP_PCT; }
		}

		public override float PoisonHealthPoints
		{
			// Scaled per character; this is the amount reported to the game for drone contact and
			// for any enemy fire.
			get { return Constants.SHIP_POISON_HEALTH_POINTS * this.BirdCharacter.PoisonScale; }
		}

		public float FoodHealthPoints
		{
			get { return 0f * this.BirdCharacter.FoodScale; }
		}

		public SingleSpriteAnimation ExplodingAnimation { get; private set; }

		#region Abilities

		/// <summary>
		/// Builds a fresh ability array from this bird's SpecialAbility setting. Every case
		/// includes a BirdBoostAbility, the Speeding case has only that boost, and an unlisted
		/// value throws NotSupportedException. The sprite argument is only passed to each ability
		/// as its owning bird.
		/// </summary>
		public override AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] GetSpecialAbilities(
			TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> sprite)
        {
			var bird = sprite as Bird;
			AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] abilities;
			switch (this.BirdCharacter.SpecialAbility)
            {
				case BirdCharacter.BirdSpecialAbilityEnum.Bullets:
					abilities = new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[]
					{
						// Single fireball
						BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(this.Game as BirdVsDroneGame, 
							this.PhysicalWorld, this.Content, bird,
							BulletDirection.Forward),
						// Boost
						new BirdBoostAbility(this.Game as BirdVsDroneGame, this.PhysicalWorld, bird)
					};
					break;

				case BirdCharacter.BirdSpecialAbilityEnum.ThreeWayBullets:
					// Three separate fireball abilities share the same construction and differ
					// only in BulletDirection.
					abilities = new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[]
					{
						// Left, right, and forward fireballs
						BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(this.Game as BirdVsDroneGame,
							this.PhysicalWorld, this.Content, bird,
							BulletDirection.Forward),
						BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(this.Game as BirdVsDroneGame,
							this.PhysicalWorld, this.Content, bird,
							BulletDirection.Left),
						BirdFireballAbilitySprite.CreateBirdFireballAbilitySprite(this.Game as BirdVsDroneGame,
							this.PhysicalWorld, this.Content, bird,
							BulletDirection.Right),
						// Boost
						new BirdBoostAbility(this.Game as BirdVsDroneGame, this.PhysicalWorld, bird)
					};
					break;

				case BirdCharacter.BirdSpecialAbilityEnum.Speeding:
					abilities = new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[]
					{
						// Super speed
						new BirdBoostAbility(this.Game as BirdVsDroneGame, this.PhysicalWorld, bird)
					};
					break;

				case BirdCharacter.BirdSpecialAbilityEnum.Mines:
					abilities = new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[]
					{
						// Mine
						BirdMineAbilitySprite.CreateBirdMineAbilitySprite(this.Game as BirdVsDroneGame,
							this.PhysicalWorld, this.Content, bird),
						// Boost
						new BirdBoostAbility(this.Game as BirdVsDroneGame, this.PhysicalWorld, bird)
					};
					break;

				case BirdCharacter.BirdSpecialAbilityEnum.HomingMissiles:
					abilities = new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[]
					{
						// Homing missile
						BirdHomingMissileAbilitySprite.CreateBirdHomingMissileAbilitySprite(this.Game as BirdVsDroneGame,
							this.PhysicalWorld, this.Content, bird, 250),
						// Boost
						new BirdBoostAbility(this.Game as BirdVsDroneGame, this.PhysicalWorld, bird)
					};
					break;

				case BirdCharacter.BirdSpecialAbilityEnum.Lightning:
					abilities = new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[]
					{
						// Lightning bolt
						BirdLightningAbilitySprite.CreateBirdLightningAbilitySprite(this.Game as BirdVsDroneGame, 
							this.PhysicalWorld, this.Content, bird, 500),
						// Boost
						new BirdBoostAbility(this.Game as BirdVsDroneGame, this.PhysicalWorld, bird)
					};
					break;

				default:
					throw new NotSupportedException();
			}

			return abilities;
        }

		/// <summary>
		/// process the rotation - this only does something if the ship
		/// is able to turn (is in control)
		/// </summary>
		/// <returns>Returns DegreesRotationRate</returns>
		protected override float DoRotate()
		{
			// A bird that is not healthy cannot steer; it gets a zero rotation rate instead of the
			// base calculation.
			if (this.IsHealthy == false)
			{
				return 0f;
			}

			return base.DoRotate();
		}
		#endregion

		public override bool LockOntoEnemyTargets
		{
			get
			{
				return this.BirdCharacter.LockOntoEnemyTargets;
			}
		}

		#region Physics

		private bool PhysicalBody_OnCollision(Fixture thisFixture, 
			Fixture otherFixture, 
			FarseerPhysics.Dynamics.Contacts.Contact contact)
		{
			// Contacts where either body is not a SpriteBody, or belongs to a removed sprite, fall
			// through to the final return false and are disabled.
			var bodyA = thisFixture.Body as SpriteBody;
			var bodyB = otherFixture.Body as SpriteBody;

			var aIsLive = bodyA != null && bodyA.Sprite.IsRemoved == false;
			var bIsLive = bodyB != null && bodyB.Sprite.IsRemoved == false;
			if (aIsLive && bIsLive)
			{
				SpriteBase enemy;
				// Whichever of the two sprites is not a Bird is treated as the other party of the
				// contact.
				if (bodyA.Sprite is Bird)
				{
					enemy = bodyB.Sprite;
				}
				else
				{
					enemy = bodyA.Sprite;
				}

				float amount = 0;
				if (this.Game.GameState == GameStateEnum.Running &&
					enemy.PhysicalCategory == Constants.PhysicalCategories.EnemySprite)
				{
					// A bug counts as food only while the bird is healthy, and a drone gives the
					// poison amount. Any other enemy sprite, or a bug met while unhealthy, is
					// still reported, with an amount of zero.
					var isBug = enemy is Bug;
					var isDrone = enemy is Drone;
					if (isBug && this.IsHealthy)
					{
						amount = this.FoodHealthPoints;
					}
					else if (isDrone)
					{
						amount = this.PoisonHealthPoints;
					}

					if (this.Game != null)
					{
						(this.Game as BirdVsDroneGame).OnEnemyCollision(
							this, enemy, amount);
					}

					// Returning true keeps the contact enabled, so Farseer still resolves it
					// physically.
					return true;
				}

				// Enemy fire always applies the poison amount, whatever its type.
				if (this.Game.GameState == GameStateEnum.Running &&
					enemy.PhysicalCategory == Constants.PhysicalCategories.EnemyFire)
				{
					amount = this.PoisonHealthPoints;

					if (this.Game != null)
					{
						(this.Game as BirdVsDroneGame).OnEnemyCollision(
							this, enemy, amount);
					}

					return true;
				}

				// Contacts outside Running state, or with other categories, are ignored by the
				// physics engine.
				return false;
			}

			return false;
		}

		#endregion

	}
}
