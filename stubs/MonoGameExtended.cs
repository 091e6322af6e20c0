// A small working replacement for the parts of MonoGame.Extended the game calls (angles, float
// rectangles, points and sizes, a few extensions, a frame counter, easing curves and PropertyTween),
// written from its callers, because no registry here serves that library.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended
{
    public enum AngleType
    {
        Radian,
        Degree
    }

    /// <summary>
    /// An angle held in radians. Vector conversions use a Y-up convention: an angle of zero points
    /// along +X and a quarter turn points along -Y (screen up), so FromVector and ToVector round-trip.
    /// </summary>
    public struct Angle
    {
        public Angle(float value, AngleType angleType = AngleType.Radian)
        {
            Radians = angleType == AngleType.Degree ? MathHelper.ToRadians(value) : value;
        }

        public float Radians { get; set; }

        /// <summary>
        /// Brings the angle into [0, 2π).
        /// </summary>
        public void WrapPositive()
        {
            float wrapped = Radians % MathHelper.TwoPi;
            if (wrapped < 0)
            {
                wrapped += MathHelper.TwoPi;
            }
            Radians = wrapped;
        }

        public static Angle FromVector(Vector2 vector)
        {
            return new Angle((float)Math.Atan2(-vector.Y, vector.X));
        }

        public Vector2 ToVector(float length)
        {
            return new Vector2(length * (float)Math.Cos(Radians), -length * (float)Math.Sin(Radians));
        }

        public Vector2 ToUnitVector()
        {
            return ToVector(1f);
        }

        public static implicit operator float(Angle angle)
        {
            return angle.Radians;
        }

        public static explicit operator Angle(float radians)
        {
            return new Angle(radians);
        }

        public static Angle operator -(Angle angle)
        {
            return new Angle(-angle.Radians);
        }

        public static Angle operator +(Angle left, Angle right)
        {
            return new Angle(left.Radians + right.Radians);
        }

        public static Angle operator -(Angle left, Angle right)
        {
            return new Angle(left.Radians - right.Radians);
        }

        public static Angle operator *(Angle angle, float factor)
        {
            return new Angle(angle.Radians * factor);
        }
    }

    public struct Point2
    {
        public static readonly Point2 Zero = new Point2(0, 0);

        public float X;
        public float Y;

        public Point2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static implicit operator Vector2(Point2 point)
        {
            return new Vector2(point.X, point.Y);
        }

        public static implicit operator Point2(Vector2 vector)
        {
            return new Point2(vector.X, vector.Y);
        }

        public static implicit operator Point2(Point point)
        {
            return new Point2(point.X, point.Y);
        }

        public static Point2 operator +(Point2 point, Vector2 offset)
        {
            return new Point2(point.X + offset.X, point.Y + offset.Y);
        }

        public static Point2 operator +(Point2 point, Size2 size)
        {
            return new Point2(point.X + size.Width, point.Y + size.Height);
        }
    }

    /// <summary>
    /// A width and height. It deliberately converts only from Point, not from Point2 or Vector2, so
    /// Point2 + Point2 binds to the Vector2 overload and Point2 + Point to this one.
    /// </summary>
    public struct Size2
    {
        public float Width;
        public float Height;

        public Size2(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public static implicit operator Size2(Point point)
        {
            return new Size2(point.X, point.Y);
        }
    }

    public struct RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public RectangleF(Point2 position, Size2 size)
            : this(position.X, position.Y, size.Width, size.Height)
        {
        }

        public float Left { get { return X; } }
        public float Top { get { return Y; } }
        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }

        public Point2 Center
        {
            get { return new Point2(X + Width / 2f, Y + Height / 2f); }
        }

        public Point2 Position
        {
            get { return new Point2(X, Y); }
            set
            {
                X = value.X;
                Y = value.Y;
            }
        }

        public Size2 Size
        {
            get { return new Size2(Width, Height); }
        }

        /// <summary>
        /// True when the point lies inside; the left and top edges are inside, the right and
        /// bottom edges are not.
        /// </summary>
        public bool Contains(Point2 point)
        {
            return point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;
        }

        public Rectangle ToRectangle()
        {
            return new Rectangle((int)X, (int)Y, (int)Width, (int)Height);
        }

        public static implicit operator RectangleF(Rectangle rectangle)
        {
            return new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }

    public static class GameTimeExtensions
    {
        public static float GetElapsedSeconds(this GameTime gameTime)
        {
            return (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
    }

    public static class Vector2Extensions
    {
        /// <summary>
        /// The angle of the vector measured clockwise from screen up (0, -1): atan2(x, -y).
        /// </summary>
        public static float ToAngle(this Vector2 vector)
        {
            return (float)Math.Atan2(vector.X, -vector.Y);
        }
    }

    public static class ShapeExtensions
    {
        private static Texture2D _whitePixel;

        public static void FillRectangle(this SpriteBatch spriteBatch, Vector2 location, Size2 size, Color color, float layerDepth = 0)
        {
            // One white pixel, stretched to the size and tinted; rebuilt if the device changed.
            GraphicsDevice device = spriteBatch.GraphicsDevice;
            if (_whitePixel == null || _whitePixel.IsDisposed || _whitePixel.GraphicsDevice != device)
            {
                _whitePixel = new Texture2D(device, 1, 1);
                _whitePixel.SetData(new[] { Color.White });
            }
            spriteBatch.Draw(_whitePixel, location, null, color, 0f, Vector2.Zero, new Vector2(size.Width, size.Height), SpriteEffects.None, layerDepth);
        }
    }

    /// <summary>
    /// Counts drawn frames; FramesPerSecond is the number of Draw calls in the last whole second of
    /// Update time.
    /// </summary>
    public class FramesPerSecondCounter
    {
        private static readonly TimeSpan OneSecond = TimeSpan.FromSeconds(1);

        private TimeSpan _elapsed = TimeSpan.Zero;
        private int _framesThisSecond;

        public int FramesPerSecond { get; private set; }

        public void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime;
            if (_elapsed >= OneSecond)
            {
                FramesPerSecond = _framesThisSecond;
                _framesThisSecond = 0;
                _elapsed -= OneSecond;
            }
        }

        public void Draw(GameTime gameTime)
        {
            _framesThisSecond++;
        }
    }

    /// <summary>
    /// Only named by an alias in the game; nothing is called on it.
    /// </summary>
    public static class ColorHelper
    {
    }
}

namespace MonoGame.Extended.Tweening
{
    public delegate float EasingFunction(float value);

    /// <summary>
    /// Easing curves over progress 0..1; each maps 0 to 0 and 1 to 1.
    /// </summary>
    public static class EasingFunctions
    {
        public static float Linear(float value)
        {
            return value;
        }

        public static float BounceOut(float value)
        {
            // Four parabolic arcs of decreasing height, the last one landing on 1.
            const float n = 7.5625f;
            const float d = 2.75f;
            if (value < 1f / d)
            {
                return n * value * value;
            }
            if (value < 2f / d)
            {
                value -= 1.5f / d;
                return n * value * value + 0.75f;
            }
            if (value < 2.5f / d)
            {
                value -= 2.25f / d;
                return n * value * value + 0.9375f;
            }
            value -= 2.625f / d;
            return n * value * value + 0.984375f;
        }

        public static float BounceIn(float value)
        {
            return 1f - BounceOut(1f - value);
        }

        public static float ElasticOut(float value)
        {
            if (value <= 0f) return 0f;
            if (value >= 1f) return 1f;
            const double period = 2 * Math.PI / 3;
            return (float)(Math.Pow(2, -10 * value) * Math.Sin((value * 10 - 0.75) * period) + 1);
        }

        public static float ElasticInOut(float value)
        {
            if (value <= 0f) return 0f;
            if (value >= 1f) return 1f;
            const double period = 2 * Math.PI / 4.5;
            double wave = Math.Sin((20 * value - 11.125) * period);
            if (value < 0.5f)
            {
                return (float)(-(Math.Pow(2, 20 * value - 10) * wave) / 2);
            }
            return (float)(Math.Pow(2, -20 * value + 10) * wave / 2 + 1);
        }

        public static float ExponentialIn(float value)
        {
            return value <= 0f ? 0f : (float)Math.Pow(2, 10 * value - 10);
        }

        public static float ExponentialOut(float value)
        {
            return value >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * value);
        }

        public static float QuarticEaseOut(float value)
        {
            float remaining = 1f - value;
            return 1f - remaining * remaining * remaining * remaining;
        }
    }

    /// <summary>
    /// Moves a value, read and written through delegates, to a target over a duration. A new tween
    /// is playing. The start value is read on the first Update after creation, Play or Stop. When
    /// the time reaches the duration the target is set exactly, IsComplete becomes true and playing
    /// stops. Stop pauses and rewinds; Play after completion starts over.
    /// </summary>
    public class PropertyTween<T> where T : struct
    {
        // start + (target - start) * progress, for the value types the game tweens.
        private static readonly Func<T, T, float, T> Interpolate = CreateInterpolate();

        private readonly Func<T> _getValue;
        private readonly Action<T> _setValue;
        private readonly T _targetValue;
        private readonly EasingFunction _easingFunction;
        private T _startValue;
        private bool _hasStartValue;

        public PropertyTween(Func<T> getValue, Action<T> setValue, T targetValue, float duration, EasingFunction easingFunction)
        {
            _getValue = getValue;
            _setValue = setValue;
            _targetValue = targetValue;
            Duration = duration;
            _easingFunction = easingFunction;
            IsPlaying = true;
        }

        public float Duration { get; private set; }
        public float CurrentTime { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsComplete { get; private set; }

        public void Play()
        {
            if (IsComplete)
            {
                Rewind();
            }
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
            Rewind();
        }

        public void Update(GameTime gameTime)
        {
            Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        public void Update(float deltaSeconds)
        {
            if (!IsPlaying)
            {
                return;
            }
            if (!_hasStartValue)
            {
                _startValue = _getValue();
                _hasStartValue = true;
            }
            // Summed in double, as AnimatedProperty predicts completion with CurrentTime + elapsed
            // in double; a float sum could round up to Duration a frame before that prediction.
            double time = (double)CurrentTime + deltaSeconds;
            CurrentTime = (float)time;
            if (time >= Duration)
            {
                _setValue(_targetValue);
                IsComplete = true;
                IsPlaying = false;
                return;
            }
            _setValue(Interpolate(_startValue, _targetValue, _easingFunction(CurrentTime / Duration)));
        }

        private void Rewind()
        {
            CurrentTime = 0;
            IsComplete = false;
            _hasStartValue = false;
        }

        private static Func<T, T, float, T> CreateInterpolate()
        {
            object interpolate;
            if (typeof(T) == typeof(float))
            {
                interpolate = new Func<float, float, float, float>((start, target, progress) => start + (target - start) * progress);
            }
            else if (typeof(T) == typeof(Vector2))
            {
                interpolate = new Func<Vector2, Vector2, float, Vector2>((start, target, progress) => start + (target - start) * progress);
            }
            else if (typeof(T) == typeof(Angle))
            {
                interpolate = new Func<Angle, Angle, float, Angle>((start, target, progress) => start + (target - start) * progress);
            }
            else
            {
                interpolate = new Func<T, T, float, T>((start, target, progress) =>
                {
                    throw new NotSupportedException("PropertyTween cannot tween " + typeof(T).Name + ".");
                });
            }
            return (Func<T, T, float, T>)interpolate;
        }
    }
}
