/*
 * Base for projectile and power-up sprites that belong to an owning ship, held in Sprite.
 * Initialise asks the CreatePhysicalBody hook for a body and hooks the collision handler only when
 * one is returned and RegisterPhysicalCollisions is true. Subclasses decide the body shape, how
 * collisions are treated, what triggering does and how the owner's top speed changes. Scale is
 * fixed at 1 and SpriteEffects at None.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class AbilitySprite<C,E> : TextureSprite 
        where C : GameCharacters<GameCharacter>
        where E : GameCharacters<GameCharacter>
    {
        public abstract bool IsAggressive { get; }
        public abstract bool RegisterPhysicalCollisions { get; }
        public abstract float Radius { get; }
        public abstract float Density { get; }
        /// <summary>
        /// The ship that owns this ability. TriggerSpecialAbility stamps its start time, and
        /// collision code compares it against targets.
        /// </summary>
        public TextureSpriteBase<C,E> Sprite { get; set; }

        public override float Scale
        {
            get
            {
                // Fixed at 1 whatever the owner's scale is.
                return 1f;
            }
        }

        private ISpriteAnimation _currentAnimation;

        private Vector2 _direction = Vector2.Zero;

        public AbilitySprite(PhysicsGame game, TextureSpriteBase<C,E> sprite, World world) : base(game)
        {
            Sprite = sprite;
            PhysicalWorld = world;
        }

        public override ISpriteAnimation CurrentAnimation
        {
            get { return _currentAnimation; }
            protected set { _currentAnimation = value; }
        }

        public override SpriteEffects SpriteEffects
        {
            get
            {
                return SpriteEffects.None;
            }
        }

        /// <summary>
        /// A recycled sprite that still has a body reuses it without creating it again. This
        /// avoids creating a second body and subscribing the collision handler twice; the base
        /// set-up runs either way.
        /// </summary>
        public override void Initialise()
        {
            if (!IsRecycled || PhysicalBody == null)
            {
                PhysicalBody = CreatePhysicalBody();
                // The default CreatePhysicalBody returns null, so an ability that doesn't override
                // it gets no body and no collision subscription.
                if (PhysicalBody != null && RegisterPhysicalCollisions)
                {
                    PhysicalBody.OnCollision += PhysicalBody_OnCollision;
                }
            }

            base.Initialise();
        }

        /// <summary>
        /// Hook called from Initialise. It returns null here, so the sprite has no physics
        /// presence.
        /// </summary>
        protected virtual Body CreatePhysicalBody()
        {
            return null;
        }

        /// <summary>
        /// In Farseer, returning false from OnCollision cancels the contact, so a removed sprite no
        /// longer pushes against anything.
        /// </summary>
        protected virtual bool PhysicalBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (IsRemoved)
            {
                return false;
            }
            return true;
        }

        public virtual void TriggerSpecialAbility(TextureSpriteBase<C,E> source, GameTime gameTime)
        {
            // Writes the start time, in milliseconds of total game time, to the owning Sprite and
            // not to source. A trigger at 12.5 s stores 12500.
            Sprite.SpecialAbilityStartTime = gameTime.TotalGameTime.TotalMilliseconds;
        }

        /// <summary>
        /// Default leaves the speed limit unchanged. Boost abilities override it.
        /// </summary>
        public virtual float InfluenceMaxSpeed(TextureSpriteBase<C,E> source, float maxSpeedIn)
        {
            return maxSpeedIn;
        }
    }
}
