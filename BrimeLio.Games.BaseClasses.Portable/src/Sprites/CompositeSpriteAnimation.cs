/*
 * Groups several sprite animations so they play, update, reset, reverse and draw together as one
 * ISpriteAnimation, with each child drawn at its own pixel offset. The animation passed to the
 * constructor is stored first in the list and acts as the main animation. Frame, size, timing and
 * parent queries read the main animation alone. Commands and rotation setters go to every child in
 * insertion order. When a base position is given, child offsets are turned by the parent's
 * rotation so attached parts follow a turning sprite.
 */
using System.Collections.Generic;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public class CompositeSpriteAnimation : ISpriteAnimation
    {
        /// <summary>
        /// Pairs a child animation with its pixel offset from the composite's draw position; the
        /// offset is only set by the constructor and cannot change afterwards.
        /// </summary>
        private class SpriteAnimationWithOffset
        {
            public SpriteAnimationWithOffset(ISpriteAnimation animation) : this(animation, new Point(0, 0))
            {
            }

            public SpriteAnimationWithOffset(ISpriteAnimation animation, Point pixelOffset)
            {
                Animation = animation;
                AnimationOffset = pixelOffset;
            }

            public Point AnimationOffset { get; private set; }

            public ISpriteAnimation Animation { get; private set; }

            /// <summary>
            /// Forwards the update to the wrapped animation, so the composite's Update can loop
            /// over wrappers alone.
            /// </summary>
            public void Update(GameTime gameTime)
            {
                Animation.Update(gameTime);
            }
        }

        #region Variables
        /// <summary>
        /// Children in insertion order; index 0 is always the main animation, because the
        /// constructor adds it before any other call can append.
        /// </summary>
        List<SpriteAnimationWithOffset> _animations = new List<SpriteAnimationWithOffset>();
        private bool _isVisible = true;

        #endregion Variables

        #region Constructors
        /// <summary>
        /// Adds the main animation as the first child with a zero offset and also keeps it in
        /// MainAnimation, so MainSpriteAnimation and MainAnimation refer to the same object.
        /// </summary>
        public CompositeSpriteAnimation(ISpriteAnimation mainAnimation)
        {
            AddChildAnimation(mainAnimation);
            MainAnimation = mainAnimation;
        }

        #endregion Constructors
        public void AddChildAnimation(ISpriteAnimation animation)
        {
            AddChildAnimation(animation, new Point(0, 0));
        }


        /// <summary>
        /// Children are drawn in the order they were added, so the order of these calls sets the
        /// order of their draw calls.
        /// </summary>
        public void AddChildAnimation(ISpriteAnimation animation, Point pixelOffset)
        {
            _animations.Add(new SpriteAnimationWithOffset(animation, pixelOffset));
        }

        public void PlayAnimation(GameTime gameTime)
        {
            foreach (var spriteWithOffset in _animations)
                spriteWithOffset.Animation.PlayAnimation(gameTime);

        }

        /// <summary>
        /// Passes each child's stored offset unchanged, with no base position and no rotation, and
        /// skips every child while the composite is hidden.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
            {
                foreach (var spriteWithOffset in _animations)
                    spriteWithOffset.Animation.Draw(spriteBatch, spriteWithOffset.AnimationOffset);
            }
        }

        /// <summary>
        /// Each child lands at the base position plus its offset rotated by the parent's rotation;
        /// e.g. base (100, 50) with offset (10, 0) and rotation π/2 gives about (100, 60).
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Point baseOffset)
        {
            if (IsVisible)
            {
                foreach (var spriteWithOffset in _animations)
                    spriteWithOffset.Animation.Draw(spriteBatch, baseOffset + RotateAnimationOffset(spriteWithOffset.AnimationOffset));

            }
        }

        /// <summary>
        /// Same as the Point overload but keeps the base in floating point; only the rotated child
        /// offset is truncated to whole pixels before being added.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 baseOffset)
        {
            if (IsVisible)
            {
                foreach (var spriteWithOffset in _animations)
                    spriteWithOffset.Animation.Draw(spriteBatch, baseOffset + RotateAnimationOffset(spriteWithOffset.AnimationOffset).ToVector2());

            }
        }

        /// <summary>
        /// Virtual so a subclass can add its own per-tick work; this version updates every child
        /// through its wrapper.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {

            foreach (var spriteWithOffset in _animations)
                spriteWithOffset.Update(gameTime);

        }
        /// <summary>
        /// A zero offset is returned as is, so children without an offset never read Parent; any
        /// other offset is turned by Parent.Rotation and truncated toward zero to whole pixels.
        /// </summary>
        private Point RotateAnimationOffset(Point animationOffset)
        {
            return animationOffset == Point.Zero ? animationOffset : RotateAboutOrigin(animationOffset.ToVector2(), Vector2.Zero, Parent.Rotation).ToPoint();
        }
        /// <summary>
        /// Shifts the point so origin sits at zero, rotates it about the Z axis by rotation
        /// radians, then shifts back; callers here pass Vector2.Zero, so this is a plain rotation.
        /// </summary>
        private Vector2 RotateAboutOrigin(Vector2 point, Vector2 origin, float rotation)
        {
            return Vector2.Transform(point - origin, Matrix.CreateRotationZ(rotation)) + origin;
        }

        /// <summary>
        /// Reads the first child, which the constructor made the main animation.
        /// </summary>
        public ISpriteAnimation MainSpriteAnimation
        {
            get
            {
                return _animations[0].Animation;
            }
        }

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
        public SpriteAnimationOriginTypeEnum OriginType { get; set; }
        /// <summary>
        /// Picks the origin by OriginType: the parent's own origin, the centre of the parent's
        /// texture, or the centre of one frame of the main animation, e.g. a 64 by 48 frame gives
        /// SelfCenter (32, 24); any other value throws.
        /// </summary>
        public Vector2 Origin
        {
            get
            {
                switch (OriginType)
                {
                    case SpriteAnimationOriginTypeEnum.Parent:
                        return Parent.Origin;
                    case SpriteAnimationOriginTypeEnum.ParentCenter:
                        return new Vector2(Parent.WidthOfTexture / 2f, Parent.HeightOfTexture / 2f);
                    case SpriteAnimationOriginTypeEnum.SelfCenter:
                        return new Vector2(FrameOuterWidth / 2f, FrameOuterHeight / 2f);
                    default:
                        throw new System.NotImplementedException();
                }

            }
        }

        /// <summary>
        /// Reads and writes the parent of the main animation only; other children keep whatever
        /// parent they were given themselves.
        /// </summary>
        public SpriteBase Parent
        {
            get { return MainSpriteAnimation.Parent; }
            set { MainSpriteAnimation.Parent = value; }
        }

        public int FrameOuterWidth
        {
            get
            {
                return MainSpriteAnimation.FrameOuterWidth;
            }
        }

        public int FrameOuterHeight
        {
            get
            {
                return MainSpriteAnimation.FrameOuterHeight;
            }
        }

        /// <summary>
        /// Reset and ReversePlay go to every child so all parts stay on matching frames and
        /// direction, while IsReversed and IsAtEnd report the main animation alone.
        /// </summary>
        public void Reset()
        {
            foreach (var spriteWithOffset in _animations)
                spriteWithOffset.Animation.Reset();
        }

        public void ReversePlay()
        {
            foreach (var spriteWithOffset in _animations)
                spriteWithOffset.Animation.ReversePlay();
        }

        public bool IsReversed
        {
            get { return MainSpriteAnimation.IsReversed; }
        }

        public int CurrentFrameIndex
        {
            get { return MainSpriteAnimation.CurrentFrameIndex; }
        }

        public bool IsAtEnd
        {
            get { return MainSpriteAnimation.IsAtEnd; }
        }

        /// <summary>
        /// Stored on the composite itself and not passed on to any child.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Frame and timing values from here on come from MainAnimation alone, so children with
        /// other sheets or timing are not reflected.
        /// </summary>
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

        /// <summary>
        /// Set once by the constructor to the same object as the first child, seen through
        /// IAnimation.
        /// </summary>
        public IAnimation MainAnimation { get; private set; }

        #endregion Properties

        /// <summary>
        /// Reading returns the main animation's value, while setting writes to every child, so
        /// after a set all children agree until one of them changes its own rotation.
        /// </summary>
        public float Rotation
        {
            get { return MainAnimation.Rotation; }
            set
            {
                foreach (var spriteWithOffset in _animations)
                    spriteWithOffset.Animation.Rotation = value;
            }
        }

        public float RotationsPerSecond
        {
            get { return MainAnimation.RotationsPerSecond; }
            set
            {
                foreach (var spriteWithOffset in _animations)
                    spriteWithOffset.Animation.RotationsPerSecond = value;
            }
        }

        public bool RotateClockwise
        {
            get { return MainAnimation.RotateClockwise; }
            set
            {
                foreach (var spriteWithOffset in _animations)
                    spriteWithOffset.Animation.RotateClockwise = value;
            }
        }

        public Vector2 Position
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }
    }
}
