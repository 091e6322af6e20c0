#region usings

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

#endregion

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    ///     Represents a physical sprite in a game.
    ///     This class contains the sprite animations and will update that take place, based upon the type of engine
    ///     that is driving the sprite.
    /// </summary>
    public abstract class TextureSpriteBase<CHARACTER, ENEMY> : TextureSprite
        where CHARACTER : GameCharacters<GameCharacter>
        where ENEMY : GameCharacters<GameCharacter>
    {
        #region Fields

        /// <summary>
        /// Backing field for CurrentAnimation. StraightAheadAnimation reads and writes this same
        /// field unless a subclass overrides it.
        /// </summary>
        private ISpriteAnimation _currentAnimation;

        #endregion

        #region Abstract Properties

        /// <summary>
        ///     The health percentage a sprite has when it is fully healthy.
        /// </summary>
        public abstract float FullHealthPercent { get; }

        /// <summary>
        ///     Gets the physical radius of the sprite.  Normally hit detection is computed using the
        ///     physical shape of the sprite, but if some rough calculations are necessary, then they can
        ///     be used!
        /// </summary>
        public abstract float SpritePhysicalRadius { get; }

        /// <summary>
        ///     This value specifies what percentage of a health point is deducted from a character's
        ///     inventory when they hit something.
        /// </summary>
        public abstract float BaseHitDamagePercent { get; }

        /// <summary>
        ///     The frame delay to perform a special ability.
        /// </summary>
        public abstract int SpecialAbilityDelay { get; }

        /// <summary>
        /// Per-frame forward force the subclass supplies. Update moves the ship through TargetSpeed
        /// and DoAccelerate, not through this value.
        /// </summary>
        public abstract float AccelerationForce { get; }

        /// <summary>
        ///     The amount the character can turn in degrees when the rotate button is pressed
        /// </summary>
        public abstract float TurnRateDegrees { get; }

        /// <summary>
        ///     The amount of damage a poison (or weed) should deposit on a character who touches it
        /// </summary>
        public abstract float PoisonHealthPoints { get; }

        /// <summary>
        /// Health a subclass charges for firing a special ability. FireSpecialAbility does not
        /// deduct it.
        /// </summary>
        public abstract float SpecialAbilityHealthCost { get; }
        /// <summary>
        /// Called twice per Update, once for the speed cap and once for TargetSpeed, so it should
        /// give the same result for the same gameTime.
        /// </summary>
        public abstract float GetMaximumSpeed(GameTime gameTime);

        /// <summary>
        ///     Gets the abilities that should be fired when the character tries to trigger a special ability
        /// </summary>
        public abstract AbilitySprite<CHARACTER, ENEMY>[] GetSpecialAbilities(
            TextureSpriteBase<CHARACTER, ENEMY> sprite);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextureSpriteBase{CHARACTER, ENEMY}" /> class.
        /// </summary>
        /// <param name="game">The game.</param>
        public TextureSpriteBase(PhysicsGame game)
            : base(game)
        {
            // Every ship gets asteroids-style screen wrapping of its drawn position. The physics
            // body keeps its unwrapped position.
            SpritePositionModifiers.Add(new AsteroidsStyleSpritePositionModifier());

            // This runs before the derived constructor body, so FullHealthPercent must not depend
            // on fields that constructor sets.
            HealthPercentage = FullHealthPercent;
            ShipState = ShipStateEnum.Flying;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flying, SpecialAbility and Stopped count as healthy. Dying and Dead do not.
        /// </summary>
        public virtual bool IsHealthy => ShipState != ShipStateEnum.Dead && ShipState != ShipStateEnum.Dying;

        public GamePlayer Player { get; set; }

        /// <summary>
        ///     Gets a value indicating whether [lock onto enemy targets].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [lock onto enemy targets]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool LockOntoEnemyTargets => true;

        /// <summary>
        ///     When the player hits the special ability button, the time is recorded here so that
        ///     the game knows when to 'de-trigger' the special ability.
        ///     This is recorded against the game time and not the current total elapsed time, because
        ///     the game play might be (and certainly is) different on different computers so measuring
        ///     hard times just isn't feasible.
        /// </summary>
        public double SpecialAbilityStartTime { get; set; }

        public float CurrentHealthPercent { get; set; }

        /// <summary>
        ///     The current state of the ship
        /// </summary>
        public virtual ShipStateEnum ShipState { get; set; }

        /// <summary>
        ///     The current % of health remaining
        /// </summary>
        /// <value>
        ///     The health percentage.
        /// </value>
        public float HealthPercentage { get; set; }

        public float TargetSpeed { get; set; }

        /// <summary>
        ///     Retrieves the scale that should be drawn for the sprite when it should be rendered
        /// </summary>
        public override float Scale => 1;

        /// <summary>
        /// Abstract in TextureSprite. Here it is backed by _currentAnimation so the rotate,
        /// straight and speeding animations can be swapped in.
        /// </summary>
        public override ISpriteAnimation CurrentAnimation
        {
            get { return _currentAnimation; }
            protected set
            {
                _currentAnimation = value;
            }
        }

        public override SpriteEffects SpriteEffects => SpriteEffects.None;

        /// <summary>
        /// Unless overridden, this returns whatever animation is current and holds no separate
        /// value. Comparing CurrentAnimation with it is then always true.
        /// </summary>
        public virtual ISpriteAnimation StraightAheadAnimation
        {
            get { return CurrentAnimation; }
            protected set { CurrentAnimation = value; }
        }

        public virtual ISpriteAnimation RotateLeftAnimation { get; protected set; }
        public virtual ISpriteAnimation RotateRightAnimation { get; protected set; }
        public virtual ISpriteAnimation SpeedingAnimation { get; protected set; }

        /// <summary>
        /// The type arguments are swapped, so a character's target is a sprite of the enemy type
        /// and the reverse.
        /// </summary>
        public TextureSpriteBase<ENEMY, CHARACTER> TargetEnemy { get; internal set; }

        public GameCharacter Character { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Updates this instance and all child sprites.
        /// </summary>
        /// <param name="screenBounds">The bounds of the screen.</param>
        /// <param name="gameTime">The game time.</param>
        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            InputEvent[] inputEvents = null;

            // Spin is cleared every frame so the physics engine never rotates the ship. Rotation
            // changes only through DoRotate.
            PhysicalBody.AngularVelocity = 0;
            if (Player != null)
            {
                inputEvents = Player.GetInputEventsForGameTime(gameTime);
            }

            // Keep the body's speed within the maximum speed
            var speed = PhysicalBody.LinearVelocity.Length();
            var maximumSpeed = GetMaximumSpeed(gameTime);

            // Clamps speed while keeping direction. For example, velocity (6,8) has length 10;
            // with a maximum of 5 it becomes (3,4). A zero vector is never normalised, because its
            // length cannot exceed a non-negative maximum.
            if (speed > maximumSpeed)
            {
                var v = new Vector2(PhysicalBody.LinearVelocity.X, PhysicalBody.LinearVelocity.Y);
                v.Normalize();
                PhysicalBody.LinearVelocity = v*maximumSpeed;
            }

            // Steering and thrust run only when the player produced an input array this frame.
            // Without a Player, the sprite just keeps its clamped velocity.
            if (inputEvents != null && Game != null)
            {
                TargetSpeed = GetMaximumSpeed(gameTime);

                DoRotate();
                // Must come after DoRotate so thrust follows this frame's new Rotation.
                DoAccelerate();
            }
            // Runs last so the animation chosen above is the one that plays and updates this
            // frame.
            base.Update(screenBounds, gameTime);
        }

        /// <summary>
        /// Triggers every ability returned for this sprite, in array order. A null array fires
        /// nothing.
        /// </summary>
        public virtual void FireSpecialAbility(GameTime gameTime)
        {
            var abilities = GetSpecialAbilities(this);

            if (abilities != null)
            {
                foreach (var sprite in abilities)
                {
                    sprite.TriggerSpecialAbility(this, gameTime);
                }
            }
        }

        private void DoShoot()
        {
        }

        /// <summary>
        ///     Rotates the ship towards the target rotation and selects the matching animation
        /// </summary>
        /// <returns>The change in rotation (in radians) applied this frame.</returns>
        protected virtual float DoRotate()
        {
            // Rotate based upon whether we have rotate left and right animations
            var hasRotateAnimations = RotateRightAnimation != null && RotateLeftAnimation != null;
            // Exact float equality. Once Rotation reaches TargetRotation, the rotate animations
            // are wound back.
            if (Rotation == TargetRotation)
            {
                if (hasRotateAnimations)
                {
                    if (CurrentAnimation == RotateLeftAnimation || CurrentAnimation == RotateRightAnimation)
                    {
                        // A turn animation first plays backwards. It switches to straight-ahead
                        // only once it has rewound to frame 0.
                        if (!CurrentAnimation.MainSpriteAnimation.IsReversed)
                        {
                            CurrentAnimation.ReversePlay();
                        }
                        else if (CurrentAnimation.CurrentFrameIndex == 0)
                        {
                            CurrentAnimation = StraightAheadAnimation;
                        }
                    }
                    else if (ShipState == ShipStateEnum.Flying || ShipState == ShipStateEnum.Stopped)
                    {
                        if (CurrentAnimation != StraightAheadAnimation)
                        {
                            CurrentAnimation = StraightAheadAnimation;
                        }
                    }
                    else if (ShipState == ShipStateEnum.SpecialAbility)
                    {
                        if (CurrentAnimation != SpeedingAnimation)
                        {
                            CurrentAnimation = SpeedingAnimation;
                        }
                    }
                    else if (ShipState != ShipStateEnum.Dying && ShipState != ShipStateEnum.Dead)
                    {
                        // Any other ship state reaching this point with rotate animations throws,
                        // so a new ShipStateEnum value needs a branch here.
                        throw new NotImplementedException();
                    }
                }


                return 0;
            }

            float newChangeInRotation;
            // The step is capped at TurnRateDegrees per call, so large turns take several frames.
            CalculateRotateDelta(Rotation, TargetRotation, TurnRateDegrees, out newChangeInRotation);
            Rotation = Rotation + newChangeInRotation;
            if (hasRotateAnimations)
            {
                if (!(newChangeInRotation > 0 || newChangeInRotation < 0) || !(newChangeInRotation > -0.0075f && newChangeInRotation < 0.0075f))
                {
                    if ((newChangeInRotation > 0) && CurrentAnimation != RotateRightAnimation)
                    {
                        // During a special ability the current animation is kept rather than
                        // replaced by a turn animation.
                        if (ShipState != ShipStateEnum.SpecialAbility)
                            CurrentAnimation = RotateRightAnimation;
                    }
                    else if ((newChangeInRotation < 0) && CurrentAnimation != RotateLeftAnimation)
                    {
                        if (ShipState != ShipStateEnum.SpecialAbility)
                            CurrentAnimation = RotateLeftAnimation;
                    }
                }
            }
            return newChangeInRotation;
        }

        /// <summary>
        /// Gives the shortest signed step from current to target rotation. For example, current 0.1
        /// and target 0.3 give a difference of -0.2, and the result is +0.2 when the turn rate
        /// allows that much. For current 0.1 and target 6.2, the difference of -6.1 wraps to about
        /// +0.18, and the result is about -0.18. At a 5-degree turn rate, each step is capped at
        /// about 0.087 rad.
        /// </summary>
        protected void CalculateRotateDelta(float currentRotationRadians, float targetRotationRadians,
            float turnRateDegrees, out float rotateDeltaRadians)
        {
            // Work out the difference between where we're rotated and where we're aiming.
            rotateDeltaRadians = currentRotationRadians - targetRotationRadians;

            // Standardise the result so that we don't spin one way when we could just
            // spin the other way (e.g. Radians.Pi -> Radians.Pi * 0.9f should be a slight tweak left,
            // so rotate delta should be small, rather than spinning all the way round
            if (rotateDeltaRadians < -Math.PI)
            {
                // Adding 2π puts the difference back in the range -π to π, so the turn takes the
                // short way round.
                rotateDeltaRadians = MathHelper.TwoPi + (rotateDeltaRadians);
            }
            else if (rotateDeltaRadians > Math.PI)
            {
                rotateDeltaRadians = -MathHelper.TwoPi + (rotateDeltaRadians);
            }

            bool clockwise;

            // Check to see if we can actually get there this frame, or only rotate part way and then get there next frame
            clockwise = rotateDeltaRadians < 0;
            // The magnitude is capped at the turn rate converted to radians, so one call never
            // overshoots the target.
            rotateDeltaRadians = Math.Min(Math.Abs(rotateDeltaRadians), MathHelper.ToRadians(turnRateDegrees));

            // Now set direction to rotate
            if (!clockwise)
            {
                // A positive difference means current is ahead of target, so the step is negated
                // to move back toward it.
                rotateDeltaRadians = (rotateDeltaRadians) * -1;
            }
        }

        protected virtual void DoAccelerate()
        {
            // Replaces the whole velocity each frame with TargetSpeed along -Rotation. Any
            // momentum from collisions is discarded while input is present.
            PhysicalBody.LinearVelocity = new Angle(-Rotation).ToVector(TargetSpeed);
        }

        #endregion

        #region Enums

        public enum ShipStateEnum
        {
            Flying,
            SpecialAbility,
            Dying,
            Dead,
            Stopped
        }

        #endregion
    }
}
