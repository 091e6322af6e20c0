/*
 * Creates the tiny "pop" explosion, taking a free instance from the pool when one exists. Its
 * five-frame animation is cached per instance, and its volume modifier silences PlaySound.
 */
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BirdVsDrone.Portable.Explosions
{
    class TinyExplosion : ExplosionBase
    {
        /// <summary>
        /// Built lazily on first access and then reused for every later use of this pooled
        /// instance.
        /// </summary>
        private ISpriteAnimation _animation;

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }

        public static TinyExplosion CreateTinyExplosion(PhysicsGame physicsGame)
        {
            var sprite = SpriteBase.GetFreeSprite(typeof(TinyExplosion)) as TinyExplosion;
            if (sprite == null)
            {
                sprite = new TinyExplosion(physicsGame);
            }
            else
            {
                // Rewinds the animation so the IsAtEnd check in ExplosionBase.Update does not end
                // the reused sprite at once.
                sprite.CurrentAnimation.Reset();
            }
            return sprite;
        }

        protected TinyExplosion(PhysicsGame game)
            : base(game)
        {
        }

        protected override ISpriteAnimation Animation
        {
            get
            {
                if (_animation == null)
                {
                    // Uses 200 and five frames, where SmallExplosion passes its frame time and
                    // nine.
                    _animation = new SingleSpriteAnimation(this, Game.Content.Load<Texture2D>("Sprites/Explosions/pop"), 200, 5, false, SpriteEffects.None, 0, 0);
                }
                return _animation;
            }
        }

        protected override float VolumeModifier
        {
            get
            {
                // PlaySound multiplies by this modifier, so a TinyExplosion always plays its sound
                // at volume 0.
                return 0f;
            }
        }
    }
}
