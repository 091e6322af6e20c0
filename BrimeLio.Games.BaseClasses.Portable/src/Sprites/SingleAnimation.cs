/*
 * Holds the frame, timing, direction and spin state for a sprite-sheet animation whose frames sit
 * side by side in one row, leaving drawing and visibility to subclasses. PlayAnimation is the
 * per-tick step. It spins Rotation, picks the source rectangle for the current frame and advances
 * the frame once FrameTime milliseconds have built up. Reset and ReversePlay change where the next
 * steps start and which way they go. SpriteSheet is not set here, so a subclass must assign it
 * before frame sizes are read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using System;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class SingleAnimation : IAnimation
    {

        public abstract void Draw(SpriteBatch spriteBatch);

        public abstract bool IsVisible { get; set; }

        #region Constructors
        public SingleAnimation(float frameTime, int numberOfFrames,
            bool looping, SpriteEffects spriteEffects, int startFrame, int frameBorderWidth)
        {
            FrameTime = frameTime;
            NumberOfFrames = numberOfFrames;
            Looping = looping;
            SpriteEffects = spriteEffects;
            IsReversed = false;
            StartFrame = startFrame;
            CurrentFrameIndex = startFrame;
            FrameBorderWidth = frameBorderWidth;
            Color = Color.White;
        }

        #endregion Constructors



        #region Properties

        public int FrameBorderWidth { get; protected set; }

        /// <summary>
        /// The border is trimmed from each side of a frame: a 64-pixel frame with a 2-pixel border
        /// leaves 60 inner pixels.
        /// </summary>
        public int FrameInnerWidth
        {
            get
            {
                return FrameOuterWidth - (2 * FrameBorderWidth);
            }
        }
        public int FrameInnerHeight
        {
            get
            {
                return FrameOuterHeight - (2 * FrameBorderWidth);
            }
        }

        public bool Looping { get; protected set; }

        public bool IsReversed { get; protected set; }

        /// <summary>
        /// Reversed play ends at frame 0; forward play ends at the last frame, whatever StartFrame
        /// is.
        /// </summary>
        public bool IsAtEnd
        {
            get
            {
                if (IsReversed)
                {
                    return CurrentFrameIndex == 0;
                }
                return CurrentFrameIndex >= NumberOfFrames - 1;
            }
        }

        public int CurrentFrameIndex { get; protected set; }

        public Color Color { get; set; }


        private int? _frameOuterWidth;

        /// <summary>
        /// Computed from the sheet on first read and cached; a 256-pixel sheet with 4 frames gives
        /// 64, and integer division drops any leftover pixels. Later changes to SpriteSheet or
        /// NumberOfFrames do not update it.
        /// </summary>
        public int FrameOuterWidth
        {
            get
            {
                if (!_frameOuterWidth.HasValue)
                    _frameOuterWidth = SpriteSheet.Width / NumberOfFrames;

                return _frameOuterWidth.Value;
            }
        }

        private int? _frameOuterHeight;
        public int FrameOuterHeight
        {
            get
            {
                if (!_frameOuterHeight.HasValue)
                    _frameOuterHeight = SpriteSheet.Height;

                return _frameOuterHeight.Value;
            }
        }

        public int StartFrame { get; protected set; }

        public Texture2D SpriteSheet { get; protected set; }

        public IAnimation MainAnimation
        {
            get { throw new NotImplementedException(); }
        }
        #endregion Properties

        public Rectangle SourceRectangle { get; protected set; }

        public float Elapsed { get; protected set; }

        public float FrameTime { get; protected set; }

        public int NumberOfFrames { get; protected set; }

        public int Width { get; protected set; }

        public int Height { get; protected set; }

        public SpriteEffects SpriteEffects { get; protected set; }

        public float Rotation { get; set; }

        public float RotationsPerSecond { get; set; }

        public bool RotateClockwise { get; set; }

        public virtual Vector2 Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void PlayAnimation(GameTime gameTime)
        {

            // Spin is applied every tick, even for single-frame sheets; e.g. 3.14 per second over
            // 0.5 seconds adds about 1.57 clockwise.
            var distanceToTurn = RotationsPerSecond * gameTime.GetElapsedSeconds();
            Rotation += ((RotateClockwise ? 1 : -1) * distanceToTurn); //rotation holds radians, so we turn the distance in the specified direction
            // The C# remainder keeps the sign of the value, so Rotation stays strictly between -2π
            // and 2π rather than being folded into 0 to 2π.
            Rotation %= MathHelper.TwoPi; 

            //selected only image in sprite
            if (NumberOfFrames == 1)
            {
                // Built once and reused: the single frame is the whole sheet minus its border, and
                // Elapsed is never advanced for it.
                if (SourceRectangle == Rectangle.Empty)
                    SourceRectangle = new Rectangle(FrameBorderWidth, FrameBorderWidth, FrameInnerWidth, FrameInnerHeight);

                return; // no animation to do, the rest of this is skipped as their is only one frame to animate
            }


            // Elapsed counts milliseconds, so FrameTime is in milliseconds too.
            Elapsed += (float)(gameTime.ElapsedGameTime.TotalMilliseconds);

            // Uses the frame index from before any advance below, so a frame change shows on the
            // next tick; frame 2 of 64-pixel frames with a 2-pixel border starts at x 130, y 2.
            SourceRectangle = new Rectangle(CurrentFrameIndex * FrameOuterWidth + FrameBorderWidth, FrameBorderWidth, FrameInnerWidth, FrameInnerHeight);

            if (Elapsed >= FrameTime)
            {
                // When looping, the two directions wrap differently: reversed play goes from frame
                // 0 to the last frame, while forward play returns to StartFrame rather than to
                // frame 0.
                if (IsReversed)
                {
                    if (CurrentFrameIndex <= 0)
                    {
                        if (Looping) //going to restart from the last frame
                            CurrentFrameIndex = NumberOfFrames - 1;
                        else //stop at first frame
                            CurrentFrameIndex = 0;
                    }
                    else if (CurrentFrameIndex > 0)
                        CurrentFrameIndex--;
                }
                else
                {
                    if (CurrentFrameIndex >= NumberOfFrames - 1)
                    {
                        if (Looping) //going to restart from first frame
                            CurrentFrameIndex = StartFrame;
                        else //stop at last frame
                            CurrentFrameIndex = NumberOfFrames - 1;
                    }
                    else
                        CurrentFrameIndex++;
                }

                // Any time past FrameTime is dropped, so at most one frame advances per tick.
                Elapsed = 0f;
            }
        }

        /// <summary>
        /// Returns to forward play from StartFrame with no elapsed time; Rotation and
        /// SourceRectangle are left as they are.
        /// </summary>
        public virtual void Reset()
        {
            IsReversed = false;
            CurrentFrameIndex = StartFrame;
            Elapsed = 0f;
        }

        public void ReversePlay()
        {
            IsReversed = !IsReversed;
        }
    }
}
