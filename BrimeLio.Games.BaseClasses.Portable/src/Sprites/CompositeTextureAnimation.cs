/*
 * Groups texture animations so they act as one: a list holds the main animation first and then any
 * added children. Drawing, playing, resetting and reversing are sent to every child in list order.
 * The setters for rotation, rotation speed, position and direction also write to every child.
 * Frame and size reads come only from the main animation, so callers see its state as the state of
 * the whole group.
 */
using System.Collections.Generic;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Texture version of the composite: children draw at the same rectangle with no per-child
    /// offset.
    /// </summary>
    public class CompositeTextureAnimation : ITextureAnimation
    {
        #region Variables
        /// <summary>
        /// Holds the main animation at index 0 followed by added children; entries are never
        /// removed, and adding the same animation again makes it draw and advance twice.
        /// </summary>
        List<ITextureAnimation> _animations = new List<ITextureAnimation>();
        /// <summary>
        /// Visible by default; when false, both Draw overloads draw nothing, but PlayAnimation
        /// still advances every child.
        /// </summary>
        private bool _isVisible = true;

        #endregion Variables

        #region Constructors
        /// <summary>
        /// MainAnimation and MainTextureAnimation get the same object: the first is typed
        /// IAnimation, and the second keeps the ITextureAnimation type for the frame-size and
        /// playback reads.
        /// </summary>
        public CompositeTextureAnimation(ITextureAnimation mainAnimation)
        {
            MainAnimation = mainAnimation;
            MainTextureAnimation = mainAnimation;
            // The main animation is also the first child, so it draws first, beneath the others.
            AddChildAnimation(mainAnimation);
        }

        #endregion Constructors
        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
            {
                foreach (var animation in _animations)
                    animation.Draw(spriteBatch);

            }
        }

        /// <summary>
        /// Each child draws with its own Color and ignores the color argument. A spriteEffects of
        /// None falls back to the main animation's SpriteEffects, so passing None cannot clear a
        /// flip; for example, a main animation with FlipHorizontally and an argument of None draws
        /// every child flipped horizontally.
        /// </summary>
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Rectangle destinationRectangle, Color color, float rotationRadians, Microsoft.Xna.Framework.Graphics.SpriteEffects spriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects.None)
        {
            if (IsVisible)
            {
                foreach (var animation in _animations)
                    animation.Draw(spriteBatch, destinationRectangle, animation.Color, rotationRadians, spriteEffects == SpriteEffects.None ? SpriteEffects : spriteEffects);

            }
        }

        public void AddChildAnimation(ITextureAnimation animation)
        {
            _animations.Add(animation);
        }

        /// <summary>
        /// Every child receives the same game time but keeps its own frame timer and index, so
        /// children stay in step only when their frame times and frame counts match.
        /// </summary>
        public void PlayAnimation(GameTime gameTime)
        {
            foreach (var animation in _animations)
                animation.PlayAnimation(gameTime);

        }

        /// <summary>
        /// Same object as MainAnimation; the frame-size, reversed, frame-index and at-end reads go
        /// through it.
        /// </summary>
        public ITextureAnimation MainTextureAnimation { get; private set; }

        #region Properties
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }

        public int FrameOuterWidth
        {
            get
            {
                return MainTextureAnimation.FrameOuterWidth;
            }
        }

        public int FrameOuterHeight
        {
            get
            {
                return MainTextureAnimation.FrameOuterHeight;
            }
        }

        public void Reset()
        {
            foreach (var animation in _animations)
                animation.Reset();
        }

        /// <summary>
        /// Toggles each child's own reversed flag rather than setting one value, so a child
        /// reversed on its own beforehand stays opposite to the main animation.
        /// </summary>
        public void ReversePlay()
        {
            foreach (var animation in _animations)
                animation.ReversePlay();
        }

        public bool IsReversed
        {
            get { return MainTextureAnimation.IsReversed; }
        }

        public int CurrentFrameIndex
        {
            get { return MainTextureAnimation.CurrentFrameIndex; }
        }

        public bool IsAtEnd
        {
            get { return MainTextureAnimation.IsAtEnd; }
        }

        /// <summary>
        /// Stored on the composite only; drawing uses each child's own Color.
        /// </summary>
        public Color Color { get; set; }

        public int FrameBorderWidth
        {
            get { return MainAnimation.FrameBorderWidth; }
        }

        public int FrameInnerWidth
        {
            get { return MainAnimation.FrameInnerWidth; }
        }

        public int FrameInnerHeight
        {
            get { return MainAnimation.FrameInnerHeight; }
        }

        public bool Looping
        {
            get { return MainAnimation.Looping; }
        }

        public Rectangle SourceRectangle
        {
            get { return MainAnimation.SourceRectangle; }
        }

        public float Elapsed
        {
            get { return MainAnimation.Elapsed; }
        }

        public float FrameTime
        {
            get { return MainAnimation.FrameTime; }
        }

        public int NumberOfFrames
        {
            get { return MainAnimation.NumberOfFrames; }
        }

        public int Width
        {
            get { return MainAnimation.Width; }
        }

        public int Height
        {
            get { return MainAnimation.Height; }
        }

        public SpriteEffects SpriteEffects
        {
            get { return MainAnimation.SpriteEffects; }
        }

        public int StartFrame
        {
            get { return MainAnimation.StartFrame; }
        }

        public Texture2D SpriteSheet
        {
            get { return MainAnimation.SpriteSheet; }
        }

        public IAnimation MainAnimation { get; private set; }
        #endregion Properties

        /// <summary>
        /// This setter and the ones below write every child, while the getters read only the main
        /// animation, so a child changed directly can differ from the value the getter reports.
        /// </summary>
        public float Rotation
        {
            get { return MainAnimation.Rotation; }
            set
            {
                foreach (var animation in _animations)
                    animation.Rotation = value;
            }
        }

        public float RotationsPerSecond
        {
            get { return MainAnimation.RotationsPerSecond; }
            set
            {
                foreach (var animation in _animations)
                    animation.RotationsPerSecond = value;
            }
        }

        public Vector2 Position
        {
            get { return MainAnimation.Position; }
            set
            {
                foreach (var animation in _animations)
                    animation.Position = value;
            }
        }

        public bool RotateClockwise
        {
            get { return MainAnimation.RotateClockwise; }
            set
            {
                foreach (var animation in _animations)
                    animation.RotateClockwise = value;
            }
        }
    }
}
