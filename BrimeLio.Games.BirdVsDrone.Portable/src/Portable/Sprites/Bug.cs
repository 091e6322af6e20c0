/*
 * A pooled enemy whose animation comes from the Bug enemy character. Its colour, read once from
 * that animation, sets its score, speed and coin value: red bugs are worth most, black next, and
 * any other colour gets the base amounts. Birds can damage it on contact, and the enemy collision
 * logic removes it when it meets a drone.
 */
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Portable.Sprites
{
	public class Bug : Enemy
	{
		/// <summary>
		/// Constructor to create the Sprite
		/// </summary>
		/// <param name="game">base game class</param>
		protected Bug(PhysicsGame game)
			: base(game)
		{
		}

		public override bool UsesSpritePool
		{
			get { return true; }
		}

		public static Bug CreateBug(PhysicsGame game)
		{
			// A reused bug only has its health restored here; its animation and colour cache are
			// refreshed by Initialise.
			var bug = SpriteBase.GetFreeSprite(typeof(Bug)) as Bug;
			if (bug == null)
			{
				bug = new Bug(game);
			}
			else
			{
				bug.HealthPercentage = 100;
			}

			return bug;
		}

		private Color? _color;
		/// <summary>
		/// Cached on first read, and cleared when Initialise assigns a new animation.
		/// </summary>
		public Color Color
		{
			get
			{
				if (_color == null)
				{
					// The cast expects the current animation to be a CompositeSpriteAnimation; the
					// colour of its main animation is what the scoring, speed and coin rules
					// compare.
					_color = (this.CurrentAnimation as CompositeSpriteAnimation).MainAnimation.Color;
				}

				return _color.Value;
			}
		}

		public override void Initialise()
		{
			this.CurrentAnimation = this.EnemyCharacter.GetAnimation(this, this.Content);
			_color = null;

			base.Initialise();
		}

		public override AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] GetSpecialAbilities(
			TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> sprite)
		{
			return null;
		}

		public override float TurnRateDegrees
		{
			get { return Constants.BUG_TURN_RATE; }
		}

		// Bug gets killed by bird due to collisions
		public override bool IsKilledByPlayerCollision
		{
			get { return true; }
		}

		public override int PointsWhenKilled
		{
			get
			{
				// From a base of 10: a red bug gives 50 points, a black one 30, and any other
				// colour 10.
				int score = 10;
				if (Color == Color.Red)
				{
					score *= 5;
				}
				else if (Color == Color.Black)
				{
					score *= 3;
				}

				return score;
			}
		}

		public override float GetMaximumSpeed(GameTime gameTime)
		{
			// This applies after the score-based boost in Enemy, so the two multiply. For example,
			// a red bug past ENEMY_SPEED_INCREASE_SCORE moves at ENEMY_MAX_SPEED ×
			// ENEMY_SPEED_INCREASE_FACTOR × 2.
			float speed = base.GetMaximumSpeed(gameTime);
			if (this.Color == Color.Red)
			{
				speed *= 2f;
			}
			else if (this.Color == Color.Black)
			{
				speed *= 1.75f;
			}

			return speed;
		}

		public override EnemyCharacter EnemyCharacter 
		{ 
			get { return EnemyCharacters.Bug; }
		}

		public override int CoinValue
		{
			get
			{
				if (this.Color == Color.Red)
				{
					return 3;
				}
				else if (this.Color == Color.Black)
				{
					return 2;
				}

				return 1;
			}
		}
	}
}
