/*
 * Base for platform sprites, with overridable defaults of zero friction, a static body type and a
 * density of 1, and a rotation read straight from the stored rotation value.
 */
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class PlatformBase : TextureSprite
    {

        public PlatformBase(PhysicsGame game) : base(game) { }


        #region Variables
        private ISpriteAnimation _currentAnimation;
        #endregion Variables

        #region Properties

        public override float Rotation
        {
            get
            {
                return _rotation;
            }

        }

        public override ISpriteAnimation CurrentAnimation
        {
            get { return _currentAnimation; }
            // Resets the outgoing animation when a different one is assigned, so it restarts from
            // its start frame next time; assigning the same one does nothing.
            protected set
            {
                if (_currentAnimation != value)
                {
                    if (_currentAnimation != null)
                        _currentAnimation.Reset();
                    _currentAnimation = value;
                }
            }
        }

        public virtual float Friction
        {
            get
            {
                return 0; //frictionless
            }
        }

        public virtual BodyType BodyType
        {
            get { return BodyType.Static; }
        }

        public virtual float Density
        {
            get { return 1f; }
        }
        #endregion Properties
    }
}
