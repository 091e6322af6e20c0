/*
 * Base for platformer characters whose facing and animation follow their physics body's velocity.
 * Each Update picks the jumping, running or standing animation from the current velocity before
 * the base update runs. The animation setter resets whichever animation is being left. Facing is
 * reported as a rotation of 0 or π.
 */
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class PlatformerSpriteBase : TextureSprite
    {

        public PlatformerSpriteBase(PhysicsGame game) : base(game) { }


        #region Variables
        private ISpriteAnimation _currentAnimation;
        #endregion Variables

        #region Properties
        /// <summary>
        /// Only positive horizontal velocity faces right, so a sprite at rest or moving straight up
        /// or down reports π.
        /// </summary>
        public override float Rotation
        {
            get
            {
                return IsFacingRight ? 0f : MathHelper.Pi;
            }

        }

        public override ISpriteAnimation CurrentAnimation
        {
            get { return _currentAnimation; }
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


        public virtual SingleSpriteAnimation RunningAnimation { get; set; }
        public virtual SingleSpriteAnimation StandingAnimation { get; set; }
        public virtual SingleSpriteAnimation JumpingAnimation { get; set; }


        public bool IsFacingLeft
        {
            get { return !IsFacingRight; }
        }

        /// <summary>
        /// Strictly positive X velocity; zero counts as facing left.
        /// </summary>
        public bool IsFacingRight
        {
            get { return PhysicalBody.LinearVelocity.X > 0; }
        }

        public bool IsMovingSideways
        {
            get { return PhysicalBody.LinearVelocity.X != 0; }
        }

        public bool IsRising
        {
            get { return PhysicalBody.LinearVelocity.Y > 0; }
        }

        public bool IsFalling
        {
            get { return PhysicalBody.LinearVelocity.Y < 0; }
        }

        public bool IsStill
        {
            get { return PhysicalBody.LinearVelocity == Vector2.Zero; }
        }
        #endregion Properties

        /// <summary>
        /// Needs PhysicalBody already set; fixing rotation keeps the body from spinning, and a
        /// recycled sprite skips this and the base setup.
        /// </summary>
        public override void Initialise()
        {
            if (!IsRecycled)
            {
                PhysicalBody.FixedRotation = true;
                base.Initialise();
            }
        }

        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            // Vertical motion wins over horizontal: rising or falling both choose
            // JumpingAnimation, only then does sideways motion choose running, and zero velocity
            // chooses standing; the old animation is reset only when the choice changes.
            if (IsRising)
                CurrentAnimation = JumpingAnimation;
            else if (IsFalling)
                CurrentAnimation = JumpingAnimation;
            else if (IsMovingSideways)
                CurrentAnimation = RunningAnimation;
            else
                CurrentAnimation = StandingAnimation;

            base.Update(screenBounds, gameTime);
        }
    }
}
