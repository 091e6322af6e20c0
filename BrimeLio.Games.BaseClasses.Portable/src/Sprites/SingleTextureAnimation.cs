/*
 * Draws one frame-animated sprite sheet that stands on its own with a stored position, rather than
 * following a sprite's physics body. The constructor sizes the animation to one outer frame.
 * Drawing either targets a rectangle given by the caller or the stored Position, and in both cases
 * the frame is centred on the draw point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public class SingleTextureAnimation : SingleAnimation, ITextureAnimation
    {
        public SingleTextureAnimation(Texture2D spriteSheetTexture, float frameTime, int numberOfFrames, bool looping, SpriteEffects spriteEffects, int startFrame, int frameBorderWidth, Vector2? position = null)
            : base(frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth)
        {
            SpriteSheet = spriteSheetTexture;
            Width = FrameOuterWidth;
            Height = FrameOuterHeight;
            Position = position ?? Vector2.Zero;
        }

        private bool _isVisible = true;

        public override Vector2 Position { get; set; }

        public override bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }

        /// <summary>
        /// The origin is the centre of the source frame, for example (24,24) for a 48x48 frame, so
        /// rotation turns about the middle. The extra rotation is added to the animation's own.
        /// Passing SpriteEffects.None keeps the animation's own effects instead of clearing them.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle destinationRectangle, Color color, float rotationRadians, SpriteEffects spriteEffects = SpriteEffects.None)
        {
            if (IsVisible)
            {
                var sourceRectangle = SourceRectangle;
                var origin = sourceRectangle.Size.ToVector2() / 2f;

                spriteBatch.Draw(SpriteSheet, destinationRectangle, sourceRectangle, color, Rotation + rotationRadians, origin,
                                 spriteEffects == SpriteEffects.None ? SpriteEffects : spriteEffects, 0);
            }
        }

        /// <summary>
        /// Draws at Position with scale 1 and no extra rotation, with the frame centred on
        /// Position.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
            {
                var sourceRectangle = SourceRectangle;

                spriteBatch.Draw(SpriteSheet,
                                 Position,
                                 sourceRectangle,
                                 Color,
                                 Rotation,
                                 sourceRectangle.Size.ToVector2() / 2f,
                                 1f,
                                 SpriteEffects,
                                 0);
            }
        }
    }
}
