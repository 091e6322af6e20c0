/*
 * A pooled smoke puff that never collides. It fades in over about 2 s and holds its opacity. From
 * 5 s of age it fades out and grows over 25 s, and it removes itself once it is older than 30 s.
 * CreateSmoke reuses a free instance by restoring opacity, age and scale and building new tweens.
 * The texture is loaded once and shared by every instance.
 */
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using MonoGame.Extended.Tweening;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
	public class Smoke : TextureSprite
	{
        /// <summary>
        /// 30000 ms lifetime; Update also assumes 30 seconds directly when it computes the
        /// remaining time.
        /// </summary>
        private const int LIFETIME_MS = 30000;

        private double _timeAliveMS = 0;

		private BirdVsDroneGame _game;

		/// <summary>
		/// Peak opacity reached by the fade-in, so the puff never draws above 20% strength.
		/// </summary>
		private const float _maxOpacity = 0.2f;
		private const float _initialOpacity = 0.0f;
		private const float _finalOpacity = 0.0f;
		/// <summary>
		/// Scale the puff grows toward during the fade-out, starting from 1.
		/// </summary>
		private const float _finalScale = 2.25f;

		private PropertyTween<float> _fadeInTween;
		private PropertyTween<float> _fadeOutTween;
		private PropertyTween<float> _scaleOutTween;

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }

		public static Smoke CreateSmoke(BirdVsDroneGame game)
		{
			var spriteToReturn = SpriteBase.GetFreeSprite(typeof(Smoke)) as Smoke;

			if (spriteToReturn == null)
			{
				spriteToReturn = new Smoke(game);
			}
			else
			{
				// Opacity and scale are restored because a previous life ends near 0 opacity and
				// 2.25 scale.
				spriteToReturn.Opacity = _initialOpacity;
				spriteToReturn._timeAliveMS = 0;
				spriteToReturn.Scale = 1f;
				spriteToReturn.CreateTweens();
			}

            return spriteToReturn;
		}

		/// <summary>
		/// Static, so every smoke sprite shares one texture, loaded by the first Initialise.
		/// </summary>
		private static Texture2D smokeTexture;

		protected Smoke(BirdVsDroneGame game)
			: base(game)
		{
			_game = game;
			LifeSpanMilliseconds = LIFETIME_MS;
			Opacity = _initialOpacity;

			CreateTweens();
		}

		protected void CreateTweens()
		{
			_fadeInTween =
				new PropertyTween<float>(
					() => { return Opacity; },
					value => { Opacity = value; },
					_maxOpacity,
					duration: 2,
					easingFunction: EasingFunctions.Linear);

			_fadeOutTween =
				new PropertyTween<float>(
					() => { return Opacity; },
					value => { Opacity = value; },
					_finalOpacity,
					duration: 25,
					easingFunction: EasingFunctions.Linear);

			_scaleOutTween =
				new PropertyTween<float>(
					() => { return Scale; },
					value => { Scale = value; },
					_finalScale,
					duration: 25,
					easingFunction: EasingFunctions.Linear);
		}

		public override void Initialise()
		{
            // Static circle of radius 4; with both categories set to None it takes part in no
            // collisions.
            PhysicalBody = SpriteBodyFactory.CreateCircle(this, PhysicalWorld, 4, 0, Vector2.Zero, BodyType.Static);

			if (smokeTexture == null)
			{
				smokeTexture = Content.Load<Texture2D>("Sprites/smoke");
			}

			CurrentAnimation = new SingleSpriteAnimation(this, smokeTexture, 0, 1);

			base.Initialise();
		}

        public override Category PhysicalCategory
        {
            get
            {
                return Category.None;
            }
        }

        public override Category CollidesWith
        {
            get
            {
                return Category.None;
            }
        }

		public float Opacity { get; set; }

		public override ISpriteAnimation CurrentAnimation { get; protected set; }

		public override SpriteEffects SpriteEffects
		{
			get { return SpriteEffects.None; }
		}

        public override void Update(Microsoft.Xna.Framework.Rectangle screenBounds, Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Age accumulates from frame elapsed time, so paused frames that report no elapsed
            // time do not age the puff.
            _timeAliveMS = _timeAliveMS + gameTime.ElapsedGameTime.TotalMilliseconds;

            var aliveSeconds = _timeAliveMS / 1000;
            var remainingSeconds = 30 - aliveSeconds;
            // Tweens advance only on the frames these branches allow. Up to 2 s the fade-in runs;
            // from 5 s (remaining ≤ 25) the fade-out and scale run together; between 2 and 5 s
            // opacity holds at 0.2. For example, at 10 s the remaining time is 20 s, so the
            // fade-out branch is taken.
            if (aliveSeconds <= _fadeInTween.Duration)
            {
                _fadeInTween.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            else if (remainingSeconds <= _fadeOutTween.Duration)
            {
                _fadeOutTween.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                _scaleOutTween.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            // Multiplying white by opacity tints the texture transparent; 0.2 yields a faint
            // grey-white.
            CurrentAnimation.Color = Color.White * Opacity;

            // Removal uses the TooOld reason; since the sprite is pooled, CreateSmoke can later
            // hand this instance out again.
            if (_timeAliveMS > LIFETIME_MS)
            {
                Game.RemovePhysicalSprite(this, SpriteBase.SpriteRemovedReason.TooOld);
            }

            base.Update(screenBounds, gameTime);
        }
	}
}
