/*
 * Fires a bird's homing missile, at most one per bird in each delay window, and steers it toward
 * the bird's target while it flies. Missiles come from the sprite pool through the static factory.
 * TriggerSpecialAbility checks a static list, shared by all missiles, of each bird's last launch
 * time, then either records the launch and hands over to the base launch or marks the missile
 * removed. Once launched, Update turns the missile toward the nearer of the wrapped or direct path
 * to its target, keeping its speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
	public class BirdHomingMissileAbilitySprite : BulletAbilitySprite
	{
		/// <summary>
		/// One entry per bird in the shared list, holding that bird's last recorded launch time in
		/// game milliseconds.
		/// </summary>
		internal class BirdLastTrigger
		{
			public double TotalMillisecondsLastTrigger { get; private set; }
			public Bird Bird { get; private set; }

			/// <summary>
			/// The game time passed in is not stored, so TotalMillisecondsLastTrigger starts at
			/// zero until UpdateTrigger sets it.
			/// </summary>
			private BirdLastTrigger(Bird bird, GameTime gameTime)
			{
				this.Bird = bird;
			}

			public double GetTimeSinceLastTrigger(GameTime currentGameTime)
			{
				return currentGameTime.TotalGameTime.TotalMilliseconds - TotalMillisecondsLastTrigger;
			}

			/// <summary>
			/// Looks a bird up by reference; a bird not yet listed is added, but that call still
			/// returns null, which TriggerSpecialAbility reads as never having fired.
			/// </summary>
			public static BirdLastTrigger GetMatch(Bird bird, GameTime gameTime, List<BirdLastTrigger> list)
			{
				var match = list.FirstOrDefault(item => item.Bird == bird);
				if (match == null)
				{
					list.Add(new BirdLastTrigger(bird, gameTime));
				}
				
				return match;
			}

			/// <summary>
			/// Needs the bird's entry to exist already, so it must run after GetMatch has added it,
			/// as in TriggerSpecialAbility.
			/// </summary>
			public static void UpdateTrigger(Bird bird, GameTime gameTime, List<BirdLastTrigger> list)
			{
				GetMatch(bird, gameTime, list).TotalMillisecondsLastTrigger = gameTime.TotalGameTime.TotalMilliseconds;
			}
		}

		protected int _delayBetweenMissilesMS;
		/// <summary>
		/// Static, so every missile instance, pooled or new, shares one per-bird history; the delay
		/// therefore applies per bird, not per missile sprite.
		/// </summary>
		internal static List<BirdLastTrigger> _triggersList = new List<BirdLastTrigger>(1);
		protected Bird _bird;

		public override bool UsesSpritePool
		{
			get { return true; }
		}

		public static BirdHomingMissileAbilitySprite CreateBirdHomingMissileAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, Bird bird, int delayBetweenMissilesMS)
		{
			var sprite = (BirdHomingMissileAbilitySprite)SpriteBase.GetFreeSprite(typeof(BirdHomingMissileAbilitySprite));
			if (sprite == null)
			{
				sprite = new BirdHomingMissileAbilitySprite(game, world, content, bird, delayBetweenMissilesMS);
			}
			else
			{
				// A reused pooled sprite takes the bird asking for it, and the delay.
				sprite._delayBetweenMissilesMS = delayBetweenMissilesMS;
				sprite.Sprite = sprite._spriteWithThisAbility = sprite._bird = bird;
				sprite.PhysicalWorld = world;
			}

			return sprite;
		}

		protected BirdHomingMissileAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, Bird bird, int delayBetweenMissilesMS)
			: base(game, world, content, bird, BulletDirection.Forward)
		{
			// Runs after the base constructor sets the bullet lifespan, so missiles expire after
			// 1,800 ms instead.
			LifeSpanMilliseconds = 1800;
			this._delayBetweenMissilesMS = delayBetweenMissilesMS;
			this._bird = bird;
		}

		public override void TriggerSpecialAbility(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> source, GameTime gameTime)
		{
			var lastTrigger = BirdLastTrigger.GetMatch(_bird, gameTime, _triggersList);
			// Example: with a 500 ms delay and a last launch at 4,200 ms, a call at 4,600 ms is
			// refused and one at 4,700 ms passes.
			if (lastTrigger == null || lastTrigger.GetTimeSinceLastTrigger(gameTime) >= _delayBetweenMissilesMS)
			{
				BirdLastTrigger.UpdateTrigger(_bird, gameTime, _triggersList);
				base.TriggerSpecialAbility(source, gameTime);
			}
			else
			{
				// A refused missile is discarded with no reason rather than Collision or TooOld, so
				// the base setter spawns no explosion.
				this.IsRemoved = true;
				this.IsRemovedReason = SpriteBase.SpriteRemovedReason.Unknown;
			}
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
			get { return Constants.BIRD_BULLET_VELOCITY; }
		}

		protected TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> TargetEnemy { get; set; }

		protected float TurnRateDegrees
		{
			get { return 5f; }
		}

		protected override void AddExtraAbilitiesBeforeLaunching()
		{
			// The missile locks onto whatever the bird targets at launch; a null target leaves it
			// flying straight.
			this.TargetEnemy = this._spriteWithThisAbility.TargetEnemy;
			this.Rotation = this._spriteWithThisAbility.Rotation;
			base.AddExtraAbilitiesBeforeLaunching();
		}

		private double TimeAliveMS(GameTime gameTime)
		{
			return gameTime.TotalGameTime.TotalMilliseconds - this.GetCreationTime(gameTime).TotalMilliseconds;
		}

		public static Vector2 GetWrappedDistanceBetweenSprites(TextureSprite source, TextureSprite target)
		{
			var targetPos = target.GetWrappedPixelWorldPosition();
			var sourcePos = source.GetWrappedPixelWorldPosition();

			return targetPos - sourcePos;
		}

		public override void Update(Rectangle screenBounds, GameTime gameTime)
		{
			// Steering waits until the missile has lived over 100 ms, so it first leaves along its
			// launch heading.
			if (this.TargetEnemy != null && TimeAliveMS(gameTime) > 100)
			{
				// Get the shortest distance between sprites wrapped around the world.
				var wrappedDistance = GetWrappedDistanceBetweenSprites(this, this.TargetEnemy);
				
				// Get the path that doesn't wrap the world:
				var enemyPos = this.TargetEnemy.PixelWorldPosition;
				var missilePos = this.PixelWorldPosition;
				var notWrappedDistance = enemyPos - missilePos;

				// We want the shortest distance.
				Vector2 distance;
				if (wrappedDistance.Length() < notWrappedDistance.Length())
				{
					distance = wrappedDistance;
				}
				else
				{
					distance = notWrappedDistance;
				}


				// Un-flip y axis, just for direction (not for display):
				distance = new Vector2(distance.X, -distance.Y);
				this.TargetRotation = (float)Angle.FromVector(distance);

				// Turn missile to face target (avoid special cases).
				float diff = this.Rotation - this.TargetRotation;
				// Brings the difference into about -π..π so the turn takes the short way: rotation
				// 3.0 against a target of -3.0 gives 6.0, which becomes about -0.28.
				if (diff < -Math.PI) diff = MathHelper.TwoPi + diff;
				else if (diff > Math.PI) diff = -MathHelper.TwoPi + diff;

				bool isLessThanTarget = diff < 0;
				// Caps the turn at 5 degrees (about 0.087 rad) per update without overshooting: a
				// 0.5 rad gap closes by 0.087, a 0.05 rad gap closes fully.
				float maxTurnRate = Math.Min(Math.Abs(diff), MathHelper.ToRadians(this.TurnRateDegrees));
				this.Rotation += isLessThanTarget ? maxTurnRate : -maxTurnRate;



				// Using new rotation, find new direction for missile:
				this.PhysicalBody.LinearVelocity = new Angle(-this.Rotation).ToVector(this.PhysicalBody.LinearVelocity.Length());
			}

			base.Update(screenBounds, gameTime);
		}

		public override void Initialise()
		{
			// A pooled missile keeps its animation, so the texture is loaded only the first time.
			if (this.CurrentAnimation == null)
			{
				this.CurrentAnimation = new SingleSpriteAnimation(this,
				                    base.Content.Load<Texture2D>("Sprites/Missile/main"),
				                    250, 1, false);
			}
			base.Initialise();
		}

		public override Category PhysicalCategory
		{
			get { return Constants.PhysicalCategories.FriendlyFire; }
		}
	}
}
