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
    /// A lightning ability sprite for the bird
    /// </summary>
    public class BirdLightningAbilitySprite : BirdHomingMissileAbilitySprite
    {
        private Texture2D _lightning;
        private Point _lastPosition;
        private bool _flipLightning;
        private int _drawnCount;

        /// <summary>
        /// Protected constructor (backs up creator method)
        /// </summary>
        /// <param name="game">Worlds game</param>
        /// <param name="world">World</param>
        /// <param name="content">Content manager</param>
        /// <param name="bird">Bird owning this ability sprite</param>
        /// <param name="delayBetweenMissilesMS">Delay between missiles in millseconds</param>
        protected BirdLightningAbilitySprite(
            BirdVsDroneGame game,
            World world,
            ContentManager content,
            Bird bird,
            int delayBetweenMissilesMS)
            : base(game, world, content, bird, delayBetweenMissilesMS)
        {
            // The lifetime is 34 milliseconds, roughly two frames at 60 frames per second, which
            // matches the two-draw limit in DrawPrivate.
            LifeSpanMilliseconds = 34;
            // The texture is loaded through the game's content manager, not the content argument,
            // and only when a new sprite is constructed.
            _lightning = Game.Content.Load<Texture2D>("lightning");
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses sprite poll.
        /// </summary>
        /// <value><c>true</c> if this instance uses sprite poll; otherwise, <c>false</c>.</value>
        public override bool UsesSpritePool { get { return true; } }

        /// <summary>
        /// Creates the lightning ability sprite
        /// </summary>
        /// <returns>Newly created lightning ability sprite</returns>
        /// <param name="game">Worlds game</param>
        /// <param name="world">World</param>
        /// <param name="content">Content manager</param>
        /// <param name="bird">Bird owning this ability sprite</param>
        /// <param name="delayBetweenStrikes">Delay between strikes in millseconds</param>
        public static BirdLightningAbilitySprite CreateBirdLightningAbilitySprite(
            BirdVsDroneGame game,
            World world,
            ContentManager content,
            Bird bird,
            int delayBetweenStrikes)
        {
            // Pooled sprites are looked up by exact type, so a free base homing missile is never
            // reused as a lightning strike.
            BirdLightningAbilitySprite returnSprite = GetFreeSprite(typeof(BirdLightningAbilitySprite)) as BirdLightningAbilitySprite;
            if (returnSprite == null)
                returnSprite = new BirdLightningAbilitySprite(
                    game,
                    world,
                    content,
                    bird,
                    delayBetweenStrikes);
            else
            {
                returnSprite._delayBetweenMissilesMS = delayBetweenStrikes;
                returnSprite.Sprite = returnSprite._spriteWithThisAbility = returnSprite._bird = bird;
                returnSprite.PhysicalWorld = world;
            }
            // The draw counter is reset on both the new and the pooled path, otherwise a reused
            // strike that had already drawn twice would never draw again.
            returnSprite._drawnCount = 0;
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
        /// Update the game component.
        /// </summary>
        /// <param name="screenBounds">Screen bounds.</param>
        /// <param name="gameTime">Game time.</param>
        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            // The strike body is pinned to its target every frame and stays where it last was once
            // the target is gone or removed. Base update is not called here.
            if(TargetEnemy != null && !TargetEnemy.IsRemoved)
                PhysicalBody.Position = TargetEnemy.PhysicalBody.Position;
        }

        /// <summary>
        /// Draw the DrawableGameComponent.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The bolt is drawn before the base sprite so that the base drawing ends up over the
            // blacked-out screen and the bolt.
            DrawPrivate(spriteBatch, Point.Zero);
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws the sprite with an offset value
        /// </summary>
        /// <param name="spriteBatch">Sprite batch for rendering</param>
        /// <param name="offsetLocation">Offset location</param>
        public override void Draw(SpriteBatch spriteBatch, Point offsetLocation)
        {
            DrawPrivate(spriteBatch, offsetLocation);
            base.Draw(spriteBatch, offsetLocation);
        }

        /// <summary>
        /// Draws the lightning
        /// </summary>
        /// <param name="spriteBatch">Sprite batch to use to draw with</param>
        /// <param name="offsetLocation">Offset location</param>
        private void DrawPrivate(SpriteBatch spriteBatch, Point offsetLocation)
        {
            // Only the first two draws show the bolt, which caps the black flash at two frames
            // even if the sprite lives longer.
            if (_drawnCount == 2)
                return;
            if (TargetEnemy != null)
            {
                // Clearing the graphics device blacks out everything drawn so far in the frame,
                // which gives the blackout behind the bolt.
                Game.GraphicsDevice.Clear(Color.Black);
                // The bolt is centred on the target by subtracting half the texture size. For a 64
                // by 128 texture over a target at (300, 400), it is drawn from (268, 336).
                var position = TargetEnemy != null ? TargetEnemy.PixelWorldPosition.ToPoint() - new Point(_lightning.Width / 2, _lightning.Height / 2) : _lastPosition;
                spriteBatch.Draw(
                    _lightning,
                    position.ToVector2(),
                    _lightning.Bounds, 
                    Color.White,
                    0,
                    Vector2.Zero,
                    Vector2.One,
                    _flipLightning ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
                    0);
                // Mirroring the bolt on every draw makes the two frames differ, which gives the
                // flicker.
                _flipLightning = !_flipLightning;
                // The last position is kept for use when there is no target.
                _lastPosition = position;
                _drawnCount++;
            }
        }
    }
}
