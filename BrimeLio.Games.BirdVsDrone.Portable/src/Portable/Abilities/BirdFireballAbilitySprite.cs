using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
    /// <summary>
    /// A fireball for the bird
    /// </summary>
    public partial class BirdFireballAbilitySprite : BulletAbilitySprite
    {
        /// <summary>
        /// Gets a value indicating whether this instance uses sprite poll.
        /// </summary>
        /// <value><c>true</c> if this instance uses sprite poll; otherwise, <c>false</c>.</value>
        public override bool UsesSpritePool { get { return true; } }

        protected BirdFireballAbilitySprite(BirdVsDroneGame game, World world, ContentManager content, TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> spriteWithThisAbility, BulletDirection direction)
            : base(game, world, content, spriteWithThisAbility, direction)
        {
        }

        /// <summary>
        /// Creates the bullet.
        /// </summary>
        /// <returns>The bullet.</returns>
        /// <param name="game">Game.</param>
        /// <param name="world">World.</param>
        /// <param name="content">Content.</param>
        /// <param name="spriteWithThisAbility">Sprite with this ability.</param>
        /// <param name="direction">Direction of travel.</param>
        public static BirdFireballAbilitySprite CreateBirdFireballAbilitySprite(
            BirdVsDroneGame game,
            World world,
            ContentManager content,
            TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> spriteWithThisAbility,
            BulletDirection direction = BulletDirection.Forward
            )
        {
            // The pool lookup is keyed by the exact runtime type, so a free sprite of another
            // bullet type is never handed back here.
            BirdFireballAbilitySprite returnSprite = GetFreeSprite(typeof(BirdFireballAbilitySprite)) as BirdFireballAbilitySprite;
            // A null result means either no free sprite of this type exists or the pooled object
            // failed the cast, and both lead to a fresh construction.
            if (returnSprite == null)
                returnSprite = new BirdFireballAbilitySprite(game, world, content, spriteWithThisAbility, direction);
            else
            {
                returnSprite._creationTime = null;
                returnSprite.BulletDirection = direction;
                returnSprite.Sprite = returnSprite._spriteWithThisAbility = spriteWithThisAbility;
                returnSprite.PhysicalWorld = world;
            }
            // When the sprite comes from the pool its creation time, direction, owner and world
            // are set again.
            return returnSprite;
        }

        /// <summary>
        /// Gets the physical bodies category.
        /// </summary>
        /// <value>The physical bodies category.</value>
        public override Category PhysicalCategory { get { return Constants.PhysicalCategories.FriendlyFire; } }
        /// <summary>
        /// Gets the radius.
        /// </summary>
        /// <value>The radius.</value>
        public override float Radius { get { return Constants.BULLET_RADIUS; } }
        /// <summary>
        /// Physicals the body on collision.
        /// </summary>
        /// <returns><c>true</c>, if body on collision was physicald, <c>false</c> otherwise.</returns>
        /// <param name="fixtureA">Fixture a.</param>
        /// <param name="fixtureB">Fixture b.</param>
        /// <param name="contact">Contact.</param>
        protected override bool PhysicalBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // This only defers to the base collision handling, so fireball contacts behave exactly
            // like any other bullet ability.
            return base.PhysicalBody_OnCollision(fixtureA, fixtureB, contact);
        }

        /// <summary>
        /// Gets the density.
        /// </summary>
        /// <value>The density.</value>
        public override float Density
        {
            get
            {
                // A density of zero gives the fireball body no mass of its own.
                return Constants.BULLET_DENSITY;
            }
        }

        /// <summary>
        /// Gets the bullet force.
        /// </summary>
        /// <value>The bullet force.</value>
        public override float BulletVelocity
        {
            get
            {
                // Movement is driven by this fixed velocity, which does not vary with the owner or
                // the chosen direction.
                return Constants.BIRD_BULLET_VELOCITY;
            }
        }

        /// <summary>
        /// Initialises the sprite.
        /// </summary>
        public override void Initialise()
        {
            //setup the animation for the fireball
            if (CurrentAnimation == null)
                CurrentAnimation = new SingleSpriteAnimation(
                    this,
                    Content.Load<Texture2D>("Sprites/Fireball/sheet2"), 200, 
                    5);
            // The animation is set before the base initialisation runs and is only created when
            // none exists, so a pooled fireball reuses its animation rather than loading the sheet
            // again.
            base.Initialise();
        }

    }
}
