using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using ConvertUnits = FarseerPhysics.ConvertUnits;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    ///     Represents a Sprite that contains actual textures.  This class contains
    ///     the basic structure for creating a sprite that is part of the game physics
    ///     engine and logic, and also can be rendered on the screen.
    ///     This class just outlines the basic animations, but not the actual scripting
    ///     engine that is automatically generated within the derived base class by the
    ///     T4 engine.
    /// </summary>
    public abstract class TextureSprite : SpriteBase
    {
        /// <summary>
        /// Always stored in the positive wrapped range by the TargetRotation setter.
        /// </summary>
        private float _targetRotation;

        /// <summary>
        /// Game must be non-null before GetWrappedPixelWorldPosition is called, since that method
        /// reads game.Camera.
        /// </summary>
        public TextureSprite(PhysicsGame game)
        {
            Game = game;
        }

        public abstract ISpriteAnimation CurrentAnimation { get; protected set; }

        public Vector2 CalculateWrappedVectorForSprite(TextureSprite otherSprite)
        {
            var us = GetWrappedPixelWorldPosition();
            var them = otherSprite.GetWrappedPixelWorldPosition();

            // Points from the other sprite toward this one, using wrapped positions so the
            // distance across a world edge stays short.
            var lineOfSightVector = us - them;
            return lineOfSightVector;
        }


        public Vector2 GetWrappedPixelWorldPosition()
        {
            return GetWrappedPixelWorldPosition(PixelWorldPosition, Game);
        }

        /// <summary>
        ///     Applies a rule to determine whether the position should be wrapped due to where the Camera is
        ///     currently focussed within the world.  It does not translate it for any particular point,
        ///     as we may be calculating distances between two parties unknown within this library.
        ///     Do not render() at this sprite's position for any reason, and do not update it based on
        ///     this value, otherwise you will probably break the game mechanics!
        /// </summary>
        public static Vector2 GetWrappedPixelWorldPosition(Vector2 pixelWorldPosition, PhysicsGame game)
        {
            // Works in world pixels so the deltas compare directly with the world boundary.
            var cameraCenter = game.Camera.ConvertScreenToWorldPixel().Center;

            // Work out how far away both the camera position and this sprite's position are
            var deltaCameraX = cameraCenter.X - pixelWorldPosition.X;
            var deltaCameraY = cameraCenter.Y - pixelWorldPosition.Y;

            // If the camera centre is more than half a world away,
            // then we need to calculate the flip point.
            var posX = pixelWorldPosition.X;
            var posY = pixelWorldPosition.Y;
            // A sprite more than half a world width from the camera centre is shifted by one world
            // width toward the camera. For example, with a world width of 3000, a camera centre x
            // of 100 and a sprite x of 2900, the delta is -2800, so x becomes -100.
            if (Math.Abs(deltaCameraX) > game.PixelWorldBoundary.Width / 2f)
            {
                if (pixelWorldPosition.X < cameraCenter.X)
                    posX += game.PixelWorldBoundary.Width;
                else
                    posX -= game.PixelWorldBoundary.Width;
            }
            // The same rule applies vertically, using the world height.
            if (Math.Abs(deltaCameraY) > game.PixelWorldBoundary.Height / 2f)
            {
                if (pixelWorldPosition.Y < cameraCenter.Y)
                    posY += game.PixelWorldBoundary.Height;
                else
                    posY -= game.PixelWorldBoundary.Height;
            }

            return new Vector2(posX, posY);
        }

        /// <summary>
        ///     Gets or sets the target rotation of a spriteBase.  Used to tween a rotation during a game turn, and to update the
        ///     rotation of the sprite as the tweened operation takes place.
        /// </summary>
        /// <value>
        ///     The target rotation (in radians).
        /// </value>
        public float TargetRotation
        {
            get { return _targetRotation; }
            set
            {
                var targetAngle = new Angle(value);
                // Wrapping keeps every stored target positive, while Rotation itself is not
                // wrapped by this class.
                targetAngle.WrapPositive();
                _targetRotation = targetAngle.Radians;
            }
        }

        /// <summary>
        /// Zero when no animation is set, so the physical size and Origin are also zero.
        /// </summary>
        public override int WidthOfTexture => CurrentAnimation == null ? 0 : CurrentAnimation.FrameOuterWidth;

        public override int HeightOfTexture => CurrentAnimation == null ? 0 : CurrentAnimation.FrameOuterHeight;

        /// <summary>
        ///     The physical width of the spriteBase within the simulator
        /// </summary>
        /// <value>
        ///     The width of the physical. (in simulator units)
        /// </value>
        public virtual float PhysicalWidth => ConvertUnits.ToSimUnits(WidthOfTexture);

        /// <summary>
        ///     The physical height of the spriteBase within the simulator
        /// </summary>
        /// <value>
        ///     The height of the physical. (in simulator units)
        /// </value>
        public virtual float PhysicalHeight => ConvertUnits.ToSimUnits(HeightOfTexture);

        /// <summary>
        /// Integer division, so odd sizes round down. For example, a width of 65 gives an origin x
        /// of 32.
        /// </summary>
        public override Vector2 Origin
            => new Vector2((WidthOfTexture/2), (HeightOfTexture/2));

        /// <summary>
        ///     Draws the current animation at the sprite's world position
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Unlike Update and the size properties, both Draw overloads require a non-null
            // CurrentAnimation.
            CurrentAnimation.Draw(spriteBatch, PixelWorldPosition);
            base.Draw(spriteBatch);
        }

        public override void Draw(SpriteBatch spriteBatch, Point offsetLocation)
        {
            CurrentAnimation.Draw(spriteBatch, offsetLocation);
            base.Draw(spriteBatch, offsetLocation);
        }

        /// <summary>
        ///     This routine 'Updates' the physical model of this component within the game, based
        ///     upon the current knowledge of the game mechanics (such as input capture, pacing, and so on).
        ///     The newly updated position of the spriteBase is then updated onto the 'PixelWorldPosition' property of the
        ///     Part class.  So, although this method directly updates the 'SpriteBase.PixelWorldPosition',
        ///     because this is a 'two-stage' update, then this means that actually the game play will
        ///     'lag' one frame behind the actual render by one iteration, so that the game logic can
        ///     be safely run within the current frame's thread.  This can sometimes cause a slight
        ///     glitch, e.g. if the game play is updated by an event and the new game play should be
        ///     directly based in the play space, then this will cause a collision.
        ///     Make sure you schedule the game play updates one frame ahead to compensate for this
        ///     'lag' factor.  For example, if you want to collide a shot with health away by 1 pixel
        ///     on the current frame, then schedule it to be taken away at the start of next frame, because
        ///     this next frame will be the 'drawing' frame.
        /// </summary>
        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            base.Update(screenBounds, gameTime);

            // PlayAnimation runs before Update, so the frame advances after play state is applied.
            // Nothing happens when no animation is set.
            if (CurrentAnimation != null)
            {
                CurrentAnimation.PlayAnimation(gameTime);
                CurrentAnimation.Update(gameTime);
            }
        }
    }
}
