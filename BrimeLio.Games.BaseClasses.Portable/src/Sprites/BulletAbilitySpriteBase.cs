/*
 * Projectile ability with a dynamic circle body built from Radius and Density, which always takes
 * part in collisions. The Farseer collision callback unwraps both fixtures to their sprites and
 * goes on only when both are live. It then works out which side is the ability and which is the
 * target. Contacts with the ability's own ship are cancelled, and a hit on an opposing ship
 * removes this bullet.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class BulletAbilitySpriteBase<C, E> : AbilitySprite<C, E> where C : GameCharacters<GameCharacter>
        where E : GameCharacters<GameCharacter>
    {
        public abstract float BulletVelocity { get; }

        public BulletAbilitySpriteBase(PhysicsGame game, World world, ContentManager content,
            TextureSpriteBase<C, E> sprite) : base(game, sprite, world)
        {
            Game = game;
            Content = content;
            SpritePositionModifiers.Add(new AsteroidsStyleSpritePositionModifier());
        }

        public override bool RegisterPhysicalCollisions
        {
            get { return true; }
        }

        protected override Body CreatePhysicalBody()
        {
            // The circle starts at the origin, so the caller must place it after creation.
            return SpriteBodyFactory.CreateCircle(this, PhysicalWorld, Radius, Density, Vector2.Zero, BodyType.Dynamic);
        }

        protected override bool PhysicalBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            var spriteBodyA = fixtureA.Body as SpriteBody;
            var spriteBodyB = fixtureB.Body as SpriteBody;
            // A body that isn't a SpriteBody, or a sprite already removed, makes the contact
            // cancelled by returning false.
            bool isSpriteA = spriteBodyA != null && !spriteBodyA.Sprite.IsRemoved;
            bool isSpriteB = spriteBodyB != null && !spriteBodyB.Sprite.IsRemoved;
            bool collidedOk = false;
            if (isSpriteA && isSpriteB)
            {
                collidedOk = PhysicalBody_OnCollision(spriteBodyA.Sprite, spriteBodyB.Sprite);
            }

            return collidedOk;
        }

        private bool PhysicalBody_OnCollision(SpriteBase a, SpriteBase b)
        {
            bool collidedOk = false;
            AbilitySprite<C, E> abilitySprite = a as AbilitySprite<C, E>;
            SpriteBase target = b;
            // The ability may be either fixture, so when a isn't one, b is taken as the ability
            // and a as the target.
            if (abilitySprite == null)
            {
                abilitySprite = b as AbilitySprite<C, E>;
                target = a;
            }

            if (abilitySprite == null || target == null || abilitySprite.IsRemoved || target.IsRemoved)
            {
                collidedOk = false;
            }
            else if (abilitySprite.Sprite == target)
            {
                // The bullet passes through the ship that owns the ability.
                collidedOk = false;
            }
            else if (target is TextureSpriteBase<E, C>)
            {
                // If the ability hits another ship, remove it.
                Game.RemovePhysicalSprite(this, SpriteBase.SpriteRemovedReason.Collision);
                collidedOk = true;
            }
            else
            {
                // Any other target collides normally and the bullet stays alive.
                collidedOk = true;
            }

            return collidedOk;
        }
    }
}
