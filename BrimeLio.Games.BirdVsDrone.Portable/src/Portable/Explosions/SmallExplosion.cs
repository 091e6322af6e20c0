/*
 * Creates the small explosion, taking a free instance from the pool when one exists. Its animation
 * uses a frame time set when the instance is constructed. Sound plays at half the base volume.
 */
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BirdVsDrone.Portable.Explosions
{
    class SmallExplosion : ExplosionBase
    {
        private ISpriteAnimation _animation;
        /// <summary>
        /// Read only when the animation is first built. After that, the cached animation keeps this
        /// value.
        /// </summary>
        private float _frameTime;

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// frameTime only takes effect when a new instance is built. A pooled instance keeps the
        /// frame time it was first created with, whatever value is passed now.
        /// </summary>
        public static SmallExplosion CreateSmallExplosion(PhysicsGame game, float frameTime = 150)
        {
            var sprite = SpriteBase.GetFreeSprite(typeof(SmallExplosion)) as SmallExplosion;
            if (sprite == null)
            {
                sprite = new SmallExplosion(game, frameTime);
            }
            else
            {
                // The reset clears IsAtEnd, so ExplosionBase.Update does not remove the reused
                // sprite straight away.
                sprite.CurrentAnimation.Reset();
            }
            return sprite;
        }

        protected SmallExplosion(PhysicsGame game, float frameTime = 150)
            : base(game)
        {
            _frameTime = frameTime;
        }

        protected override ISpriteAnimation Animation
        {
            get
            {
                if (_animation == null)
                {
                    _animation = new SingleSpriteAnimation(this, Game.Content.Load<Texture2D>("Sprites/Explosions/small"), _frameTime, 9, false, SpriteEffects.None, 0, 0);
                }
                return _animation;
            }
        }

        protected override float VolumeModifier
        {
            get
            {
                // Halves the sound. At a converted volume of 0.8 and an additional modifier of 1,
                // it plays at 0.4.
                return 0.5f;
            }
        }
    }
}
