using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Represents the interface for any animation that is to be shown on the screen.
    /// </summary>
    public interface IAnimation
    {
        /// <summary>
        /// Gets the width of the frame border.
        /// </summary>
        /// <value>
        /// The width of the frame border.
        /// </value>
        int FrameBorderWidth { get; }

        /// <summary>
        /// Gets the width of the frame inner.
        /// </summary>
        /// <value>
        /// The width of the frame inner.
        /// </value>
        int FrameInnerWidth { get; }

        /// <summary>
        /// Gets the height of the frame inner.
        /// </summary>
        /// <value>
        /// The height of the frame inner.
        /// </value>
        int FrameInnerHeight { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IAnimation"/> is looping.
        /// </summary>
        /// <value>
        ///   <c>true</c> if looping; otherwise, <c>false</c>.
        /// </value>
        bool Looping { get; }

        /// <summary>
        /// Gets the source rectangle.
        /// </summary>
        /// <value>
        /// The source rectangle.
        /// </value>
        Rectangle SourceRectangle { get; }

        /// <summary>
        /// Gets the elapsed.
        /// </summary>
        /// <value>
        /// The elapsed.
        /// </value>
        float Elapsed { get; }

        /// <summary>
        /// Gets the frame time.
        /// </summary>
        /// <value>
        /// The frame time.
        /// </value>
        float FrameTime { get; }

        /// <summary>
        /// Gets the number of frames.
        /// </summary>
        /// <value>
        /// The number of frames in this animation.
        /// </value>
        int NumberOfFrames { get; }

        /// <summary>
        /// Gets the width of the texture.
        /// </summary>
        /// <value>
        /// Width.
        /// </value>
        int Width { get; }

        /// <summary>
        /// Gets the height of the texture.
        /// </summary>
        /// <value>
        /// Height.
        /// </value>
        int Height { get; }

        /// <summary>
        /// Gets the sprite effects to use for this texture sprite.
        /// </summary>
        /// <value>
        /// The sprite effects.
        /// </value>
        SpriteEffects SpriteEffects { get; }

        /// <summary>
        /// Plays the animation
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        void PlayAnimation(GameTime gameTime);

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void Reset();

        /// <summary>
        /// Plays the animation backwards from the current animation time.  Note that if the animation
        /// has not yet started, it remains on the first frame.
        /// </summary>
        void ReversePlay();

        /// <summary>
        /// Gets a value indicating whether this instance is reversed.  This is normally for false, but
        /// flips to true when this animation has been flipped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is reversed; otherwise, <c>false</c>.
        /// </value>
        bool IsReversed { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is at end.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is at end; otherwise, <c>false</c>.
        /// </value>
        bool IsAtEnd { get; }

        /// <summary>
        /// Gets the index of the current frame.
        /// </summary>
        /// <value>
        /// The index of the current frame.
        /// </value>
        int CurrentFrameIndex { get; }

        /// <summary>
        /// Gets the start frame.
        /// </summary>
        /// <value>
        /// The start frame.
        /// </value>
        int StartFrame { get; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        Color Color { get; set; }

        /// <summary>
        /// Gets the width of the frame including padding.
        /// </summary>
        /// <value>
        /// The width of the frame.
        /// </value>
        int FrameOuterWidth { get; }

        /// <summary>
        /// Gets the height of the frame including padding.
        /// </summary>
        /// <value>
        /// The height of the frame.
        /// </value>
        int FrameOuterHeight { get; }

        /// <summary>
        /// Draws the the animation.  As per ISpriteAnimation, but only using the location information, not
        /// origin point information.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        // ReSharper disable once MethodOverloadWithOptionalParameter
        void Draw(SpriteBatch spriteBatch);

        /// <summary>
        /// Gets the sprite sheet.
        /// </summary>
        /// <value>
        /// The sprite sheet.
        /// </value>
        Texture2D SpriteSheet { get; }

        /// <summary>
        /// The animation that owns this one, used for sizing and drawing. A standalone animation
        /// returns itself, as StaticTextureAnimation does. TextureSpriteBase reads IsReversed
        /// through ISpriteAnimation.MainSpriteAnimation, so a composite animation should report its
        /// playback state there.
        /// </summary>
        IAnimation MainAnimation { get; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>
        /// The rotation.
        /// </value>
        // ReSharper disable once InconsistentNaming
        float Rotation { get; set; }

        /// <summary>
        /// Gets or sets the rotations per second.
        /// all animations rotate this amount each second
        /// </summary>
        /// <value>
        /// The rotations per second.
        /// </value>
        float RotationsPerSecond { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether [rotate clockwise].
        /// </summary>
        /// <value>
        /// <c>true</c> if [rotate clockwise]; otherwise, <c>false</c>.
        /// </value>
        bool RotateClockwise { get; set; }

        /// <summary>
        /// Gets or sets the position in screen coordinates.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        Vector2 Position { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IAnimation"/> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        bool IsVisible { get; set; }

    }
}
