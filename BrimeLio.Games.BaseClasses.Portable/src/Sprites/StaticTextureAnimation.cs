/*
 * Wraps one Texture2D so it meets ITextureAnimation as a single, non-moving frame. The frame
 * sizes, width, height and source rectangle all come from the whole texture. The timing values and
 * frame indexes are zero, and PlayAnimation, Reset and ReversePlay do nothing. Color, Rotation,
 * Position and visibility are plain settable properties that the second Draw overload reads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// This animation provides a static texture animation (in other words, it provides
    /// a non-animating block for a solid texture), so that it can work across all platforms
    /// with the same common interface ITextureAnimation.
    /// </summary>
    public class StaticTextureAnimation : ITextureAnimation
    {
        public StaticTextureAnimation(Texture2D texture)
        {
            // A null texture is rejected with ArgumentException, not ArgumentNullException.
            if (texture == null)
            {
                throw new ArgumentException("Texture cannot be null");
            }

            Texture = texture;
        }

        public int FrameBorderWidth => 0;

        public int FrameInnerWidth => Texture == null ? 0 : Texture.Width;

        public int FrameInnerHeight => Texture == null ? 0 : Texture.Height;

        public bool Looping => false;

        /// <summary>
        /// Covers the whole texture from its top-left corner. For a 64x32 texture this is (0, 0,
        /// 64, 32).
        /// </summary>
        public Rectangle SourceRectangle => Texture == null ? Rectangle.Empty : new Rectangle(0, 0, Texture.Width, Texture.Height);
        public float Elapsed => 0;
        public float FrameTime => 0;
        public int NumberOfFrames => 1;
        public int Width => Texture == null ? 0 : Texture.Width;
        public int Height => Texture == null ? 0 : Texture.Height;
        public SpriteEffects SpriteEffects => SpriteEffects.None;
        public bool IsReversed => false;
        /// <summary>
        /// There is only one frame, so it is both the first and the last, and the animation always
        /// reports that it is at its end.
        /// </summary>
        public bool IsAtEnd => true;
        public int CurrentFrameIndex => 0;
        public int StartFrame => 0;
        public Color Color { get; set; }
        public int FrameOuterWidth => Texture == null ? 0 : Texture.Width;
        public int FrameOuterHeight => Texture == null ? 0 : Texture.Height;
        public Texture2D SpriteSheet => Texture;
        public IAnimation MainAnimation => this;
        public float Rotation { get; set; }
        public float RotationsPerSecond { get; set; }
        public bool RotateClockwise { get; set; }
        public Vector2 Position { get; set; }
        public bool IsVisible { get; set; }
        public Texture2D Texture { get; private set; }

        public void Draw(SpriteBatch spriteBatch, Rectangle destinationRectangle, Color color, float rotationRadians, SpriteEffects spriteEffects = SpriteEffects.None)
        {
            // The caller's rotation is added to Rotation, so 0.5 plus 0.25 draws at 0.75 radians.
            // The origin is Vector2.Zero, so the texture turns about the top-left of the
            // destination rectangle.
            spriteBatch.Draw(Texture, destinationRectangle, SourceRectangle, color, Rotation + rotationRadians, Vector2.Zero, spriteEffects == SpriteEffects.None ? this.SpriteEffects : spriteEffects, 0);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Uses the source rectangle's centre as the origin, so a 64x32 texture is centred on
            // Position at (32, 16) and drawn at scale 1.
            spriteBatch.Draw(Texture, Position, SourceRectangle, Color, Rotation, SourceRectangle.Center.ToVector2(), 1, SpriteEffects, 0);
        }

        /// <summary>
        /// There is only one frame, so there is nothing to advance, reset or reverse.
        /// </summary>
        public void PlayAnimation(GameTime gameTime)
        {
        }

        public void Reset()
        {
        }

        public void ReversePlay()
        {
        }
    }
}
