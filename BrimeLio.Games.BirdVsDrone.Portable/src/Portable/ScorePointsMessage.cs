/*
 * Pooled floating text that spins and scales in, then reverses the same motion out.
 * CreateScorePointsMessage either reuses a free pooled instance or builds a new one. When it
 * reuses one, it clears the tween fields so the lazy getters rebuild them, then restarts the
 * animations. Each Update copies the tweened angle and scale onto the drawing properties while the
 * rotation tween is running.
 */
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable;
using MonoGame.Extended.Tweening;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class ScorePointsMessage : MessageSprite
    {
        private AnimatedProperty<float> _rotationTween;
        private AnimatedProperty<float> _scaleTween;

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }

        public static ScorePointsMessage CreateScorePointsMessage(bool isGoodMessage, string message, SpriteFont font, Color color, int lifeSpanMS = ScorePointsMessage.DEFAULT_LIFESPAN)
        {
            // The as-cast yields null when the pool has no free instance of this type, which sends
            // control to the constructor branch.
            var spriteToReturn = SpriteBase.GetFreeSprite(typeof(ScorePointsMessage)) as ScorePointsMessage;

            if (spriteToReturn == null)
            {
                spriteToReturn = new ScorePointsMessage(isGoodMessage, message, font, color, lifeSpanMS);
            }
            else
            {
                spriteToReturn.IsGoodMessage = isGoodMessage;
                spriteToReturn.LifeSpanMilliseconds = lifeSpanMS;
                spriteToReturn.Message = message;
                spriteToReturn.Font = font;
                spriteToReturn.Color = color;

                spriteToReturn._creationTime = null;
                // Nulling the tweens makes the RotationTween and ScaleTween getters build fresh
                // ones, so a recycled message does not carry over a finished animation.
                spriteToReturn._rotationTween = null;
                spriteToReturn._scaleTween = null;
                spriteToReturn.PlayAnimations();
            }

            return spriteToReturn;
        }

        protected ScorePointsMessage(bool isGoodMessage, string message, SpriteFont font, Color color, int lifeSpanMS = DEFAULT_LIFESPAN)
            : base(message, font, color)
        {
            IsGoodMessage = isGoodMessage;
            LifeSpanMilliseconds = lifeSpanMS;
            // Lambdas are registered rather than the tween objects, so after a reuse nulls the
            // fields the list still reaches the newly built tweens through the getters.
            AnimatedProperties.Add(() => RotationTween);
            AnimatedProperties.Add(() => ScaleTween);
            PlayAnimations();
        }

        private void PlayAnimations()
        {
            // The completion callback flips the direction to Exiting and plays again, so each
            // tween runs its entering phase and then its exiting phase.
            RotationTween.Play(() =>
            {
                RotationTween.Direction = TweenDirection.Exiting;
                RotationTween.Play();
            });
            ScaleTween.Play(() =>
            {
                ScaleTween.Direction = TweenDirection.Exiting;
                ScaleTween.Play();
            });
        }

        /// <summary>
        /// 1000 ms gives a one-second lifespan when the caller passes none.
        /// </summary>
        private const int DEFAULT_LIFESPAN = 1000;

        public bool IsGoodMessage { get; private set; }

        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            // Checking the field, not the getter, avoids creating a tween here; scale is read
            // under the same test because both tweens use identical timing and easing arguments.
            if (_rotationTween != null && _rotationTween.IsPlaying)
            {
                // The tweened value is treated as degrees; -720 degrees is two full turns.
                DrawingRotation = new MonoGame.Extended.Angle(RotationTween.TweenedValue, MonoGame.Extended.AngleType.Degree);
                DrawingScale = ScaleTween.TweenedValue;
            }
            base.Update(screenBounds, gameTime);
        }

        public ITweenable<float> RotationTween
        {
            get
            {
                if (_rotationTween == null)
                {
                    _rotationTween = new AnimatedProperty<float>(0.5f, 0.35f, 0, -720, 0, 0, EasingFunctions.ElasticOut, EasingFunctions.Linear, 0f, 0.75f);
                }
                return _rotationTween;
            }
        }

        public ITweenable<float> ScaleTween
        {
            get
            {
                if (_scaleTween == null)
                {
                    _scaleTween = new AnimatedProperty<float>(0.5f, 0.35f, 1.0f, 0.0001f, 0.0001f, 1.0f, EasingFunctions.ElasticOut, EasingFunctions.Linear, 0f, 0.75f);
                }
                return _scaleTween;
            }
        }
    }
}
