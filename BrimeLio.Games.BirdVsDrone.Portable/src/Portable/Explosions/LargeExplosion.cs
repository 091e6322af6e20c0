/*
 * Creates the large explosion, taking a free instance from the sprite pool when one exists. Its
 * nine-frame animation is built once per instance from the "large" texture. Play volume uses the
 * base modifier of 1.
 */
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BirdVsDrone.Portable.Explosions
{
    class LargeExplosion : ExplosionBase
    {
        /// <summary>
        /// Created lazily by Animation and kept for the life of the instance, so a pooled instance
        /// keeps reusing it.
        /// </summary>
        private ISpriteAnimation _animation;

        protected LargeExplosion(PhysicsGame game)
            : base(game)
        {

        }

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }

        public static LargeExplosion CreateLargeExplosion(PhysicsGame game)
        {
            // The pool returns null when no free LargeExplosion exists, and a new instance is
            // built in that case.
            var sprite = SpriteBase.GetFreeSprite(typeof(LargeExplosion)) as LargeExplosion;
            if (sprite == null)
            {
                sprite = new LargeExplosion(game);
            }
            else
            {
                // A reused sprite's animation still reports IsAtEnd from its previous use. Without
                // this reset, ExplosionBase.Update would remove the sprite on its first frame.
                sprite._animation.Reset();
            }
            return sprite;
        }

        protected override ISpriteAnimation Animation
        {
            get
            {
                if (_animation == null)
                {
                    // 150 is passed in the position where SmallExplosion passes its frame time,
                    // which defaults to 150.
                    _animation = new SingleSpriteAnimation(this, Game.Content.Load<Texture2D>("Sprites/Explosions/large"), 150, 9, false, SpriteEffects.None, 0, 0);
                }
                return _animation;
            }
        }
    }
}
