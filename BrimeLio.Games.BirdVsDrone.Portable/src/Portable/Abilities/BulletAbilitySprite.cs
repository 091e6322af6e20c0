/*
 * Shared launch logic for bird shots fired in one of four directions relative to the firing
 * sprite. TriggerSpecialAbility rebinds the shot to its shooter and, only while the game is
 * running or in demo, calls DoAbility. DoAbility enforces the shooter's ability delay, aims and
 * places the body, lets subclasses adjust it, and adds it to the game. A successful launch then
 * sets the shooter's state and deducts its health cost. Setting the removal reason spawns an
 * explosion at the shot's position for collisions and expiry.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BirdVsDrone.Portable.Explosions;

namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
	public abstract partial class BulletAbilitySprite : BulletAbilitySpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>
	{
		public BulletDirection BulletDirection { get; protected set; }
		protected TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> _spriteWithThisAbility;

		/// <summary>
		/// A bird's shot, which expires after SHIP_BULLET_LIFESPAN_MS unless a subclass sets its own.
		/// </summary>
		protected BulletAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> spriteWithThisAbility, BulletDirection direction)
			: base(game, world, content, spriteWithThisAbility)
		{
			_spriteWithThisAbility = spriteWithThisAbility;
			BulletDirection = direction;
			LifeSpanMilliseconds = Constants.SHIP_BULLET_LIFESPAN_MS;
		}

		public override bool IsAggressive
		{
			get { return true; }
		}

		/// <summary>
		/// Game time of this sprite's last launch; null means it has never fired, so the first
		/// DoAbility call always passes.
		/// </summary>
		private TimeSpan? _previousSpecialAbility;

		#region Override TextureSpriteBase
		public override SpriteBase.SpriteRemovedReason IsRemovedReason
		{
			get
			{
				return base.IsRemovedReason;
			}
			set
			{
				SpriteBase explosion = null;
				// Collision gets a tiny explosion and TooOld a small one; any other reason removes
				// the shot silently.
				if (value == SpriteBase.SpriteRemovedReason.Collision)
				{
					explosion = this.Game.NewSpriteBaseHelper(TinyExplosion.CreateTinyExplosion(this.Game), this.Game.World);
				}
				else if (value == SpriteBase.SpriteRemovedReason.TooOld)
				{
					explosion = this.Game.NewSpriteBaseHelper(SmallExplosion.CreateSmallExplosion(this.Game), this.Game.World);
				}
				if (explosion != null)
				{
					explosion.PhysicalBody.Position = this.PhysicalBody.Position;
					this.Game.AddPhysicalSprite(explosion);
				}
				base.IsRemovedReason = value;
			}
		}
		#endregion

		#region Override GameBaseClasses.ActionSpriteBase
		public override void TriggerSpecialAbility(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> source, GameTime gameTime)
		{
			// A pooled shot may have been built for another sprite: it flies for the one firing it.
			_spriteWithThisAbility = source;
			base.TriggerSpecialAbility(source, gameTime);
			if (this.Game.GameState == GameStateEnum.Running || this.Game.GameState == GameStateEnum.Demo)
			{
				// The ship state is set and the health cost charged only for a shot DoAbility
				// launches, not for one it refuses due to its delay.
				if (DoAbility(source, gameTime))
				{
					_spriteWithThisAbility.ShipState = TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>.ShipStateEnum.SpecialAbility;
					_spriteWithThisAbility.CurrentHealthPercent -= _spriteWithThisAbility.SpecialAbilityHealthCost;
				}
			}
		}
		#endregion

		public bool DoAbility(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> source, GameTime gameTime)
		{
			bool result = false;

			// Example: with a 300 ms SpecialAbilityDelay and a last launch at 10.0 s, a call at
			// 10.2 s returns false and one at 10.3 s launches.
			if (!this._previousSpecialAbility.HasValue || (gameTime.TotalGameTime - this._previousSpecialAbility.Value).TotalMilliseconds >= source.SpecialAbilityDelay)
			{
				// Bullet velocity:
				Vector2 bulletVector = GetBulletVector();
				bulletVector.Normalize();

				this.Sprite = source;
				this.Content = source.Content;
				this.PhysicalWorld = source.PhysicalWorld;

				// Initialise runs before the body's velocity and position are written.
				// AddExtraAbilitiesBeforeLaunching runs after them and before the sprite joins the
				// game, so overrides see the final launch state.
				this.Initialise();
				this.PhysicalBody.LinearVelocity = bulletVector * BulletVelocity;
				this.PhysicalBody.Position = BulletPhysicalStartingPoint();

				this.AddExtraAbilitiesBeforeLaunching();

				this.Game.AddPhysicalSprite(this);
				this._previousSpecialAbility = gameTime.TotalGameTime;
				result = true;
			}
			else
			{
				result = false;
			}

			return result;
		}

		public static Vector2 RotateVector2(Vector2 point, float radians)
		{
			var cos = (float)Math.Cos(radians);
			var sin = (float)Math.Sin(radians);

			// Standard 2D rotation: (1, 0) turned by π/2 gives about (0, 1).
			return new Vector2((point.X * cos) - (point.Y * sin), (point.X * sin) + (point.Y * cos));
		}

		protected virtual float GetBulletAngle()
		{
			float angle = _spriteWithThisAbility.Rotation;
			switch (this.BulletDirection)
			{
				case BulletDirection.Backward:
					angle += (float)Math.PI;
					break;
				case BulletDirection.Left:
					angle -= (float)Math.PI / 2f;
					break; 
				case BulletDirection.Right:
					angle += (float)Math.PI / 2f;
					break;
				case BulletDirection.Forward:
					break;
				default:
					// An undefined BulletDirection value throws rather than firing at an arbitrary
					// angle.
					throw new ArgumentOutOfRangeException();
			}

			return angle;
		}

		protected virtual Vector2 GetBulletVector()
		{
			var angle = this.GetBulletAngle();
			var result = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
			// Sideways shots also carry the firing sprite's forward heading: at rotation 0, Right
			// gives (0, 1) + (1, 0) = (1, 1), which DoAbility normalises to about (0.71, 0.71).
			if (this.BulletDirection == BulletDirection.Left || this.BulletDirection == BulletDirection.Right)
			{
				var moveAngle = this.Sprite.Rotation;
				result += new Vector2((float)Math.Cos(moveAngle), (float)Math.Sin(moveAngle));
			}

			return result;
		}

		protected virtual void AddExtraAbilitiesBeforeLaunching()
		{
			this.Rotation = GetBulletAngle();
		}

		protected virtual Vector2 BulletPhysicalStartingPoint()
		{
			// The vector is used unnormalised here. For Left and Right, when both rotations match,
			// its length of about 1.41 puts the start point that much farther out than a forward
			// shot's.
			return this.Sprite.PhysicalBody.Position + GetBulletVector() * (1.2f * this.Sprite.SpritePhysicalRadius + this.Radius);
		}
	}
}
