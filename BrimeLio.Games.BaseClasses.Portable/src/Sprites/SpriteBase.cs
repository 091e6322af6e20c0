/*
 * Base for physics-backed sprites: each one ties a Farseer body to drawing, per-frame updates, a
 * lifespan and an optional shared pool of reusable instances. Subclasses that opt into pooling
 * register every new instance in a static per-type list. Removing a sprite disables its body, and
 * GetFreeSprite later revives the first removed one of that type. Reviving clears the creation
 * time so the lifespan restarts, and the body is re-enabled only on the next Draw. Update applies
 * position modifiers, ticks animated properties and asks the game to remove the sprite once its
 * lifespan has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public abstract class SpriteBase : IPclCloneable
    {
        public enum SpriteRemovedReason
        {
            Unknown,
            TooOld,
            Collision
        }

        /// <summary>
        /// Holds one entry per sprite type and is shared by every SpriteBase subclass. Each entry
        /// holds all pooled instances of that type, whether removed or not.
        /// </summary>
        private static List<Tuple<Type, List<SpriteBase>>> _spritePool = new List<Tuple<Type, List<SpriteBase>>>();

        protected float _rotation;
        private List<Func<IUpdateable>> _animatedProperties;
        private Body _physicalBody;
        private Category _collidesWith;
        private float _scale;
        private bool _isRemoved;
        /// <summary>
        /// Set when a sprite is revived; the next Draw re-enables the body and clears this flag.
        /// </summary>
        private bool _setEnabledAtNextDraw;
        /// <summary>
        /// Stays null until first requested; see GetCreationTime.
        /// </summary>
        protected TimeSpan? _creationTime;

        public int DrawIndex { get; set; }

        protected SpriteBase()
        {
            SpritePositionModifiers = new List<ISpritePositionModifier>();
            _scale = 1;

            // This runs the subclass override during construction, so a pooling subclass is
            // entered in its pool before its own constructor body runs.
            if (UsesSpritePool)
            {
                AddSpriteToPool(this.GetType(), this);
            }

            IsRecycled = false;
        }

        private static List<SpriteBase> GetSpritePool(Type ofType)
        {
            // Matches on the type's simple Name and creates an empty pool on the first request for
            // a type.
            var pool = _spritePool.FirstOrDefault(l => l.Item1.Name == ofType.Name);

            if (pool == null)
            {
                pool = new Tuple<Type, List<SpriteBase>>(ofType, new List<SpriteBase>());
                _spritePool.Add(pool);
            }

            return pool.Item2;
        }

        public virtual bool UsesSpritePool { get { return false; } }

        /// <summary>
        /// Returns the first removed sprite of the type, or null when none is free. Clearing
        /// IsRemoved resets the sprite's creation time and schedules its body to be re-enabled at
        /// the next Draw.
        /// </summary>
        protected static SpriteBase GetFreeSprite(Type ofType)
        {
            var free = GetSpritePool(ofType).FirstOrDefault(s => s.IsRemoved);

            if (free != null)
            {
                free.IsRemoved = false;
                free.IsRecycled = true;

                if (free.PhysicalBody == null)
                {
                    free.Initialise();
                }
            }

            return free;
        }

        public static int SpritePoolSize
        {
            get
            {
                var sum = 0;

                foreach (var pool in _spritePool)
                {
                    sum += pool.Item2.Count();
                }

                return sum;
            }
        }
        /// <summary>
        /// Returns one (type name, instance count) pair per pool, in the order the pools were first
        /// created.
        /// </summary>
        public static Tuple<string, int>[] SpritePoolSizes
        {
            get
            {
                var sums = new Tuple<string, int>[_spritePool.Count()];

                var i = 0;
                foreach (var pool in _spritePool)
                {
                    sums[i] = new Tuple<string, int>(pool.Item1.Name, pool.Item2.Count());
                    i++;
                }

                return sums;
            }
        }

        private static void AddSpriteToPool(Type ofType, SpriteBase instance)
        {
            GetSpritePool(ofType).Add(instance);
        }

        public abstract Category PhysicalCategory { get; }
        public abstract SpriteEffects SpriteEffects { get; }
        public abstract Vector2 Origin { get; }
        public abstract int WidthOfTexture { get; }
        public abstract int HeightOfTexture { get; }

        protected List<Func<IUpdateable>> AnimatedProperties
        {
            get
            {
                if (_animatedProperties == null)
                {
                    _animatedProperties = new List<Func<IUpdateable>>();
                }

                return _animatedProperties;
            }
            set { _animatedProperties = value; }
        }

        public virtual PhysicsGame Game { get; set; }

        private Guid _id = Guid.NewGuid();
        public Guid Id { get { return _id; } }

        public ContentManager Content { get; set; }
        public List<ISpritePositionModifier> SpritePositionModifiers { get; set; }
        public World PhysicalWorld { get; set; }
        /// <summary>
        /// A newly assigned body takes the sprite's collision mask, or Category.None while the
        /// sprite is removed, so a removed sprite's new body collides with nothing.
        /// </summary>
        public Body PhysicalBody
        {
            get { return _physicalBody; }
            set
            {
                _physicalBody = value;

                if (_physicalBody != null)
                {
                    if (IsRemoved)
                    {
                        _physicalBody.CollidesWith = Category.None;
                    }
                    else
                    {
                        _physicalBody.CollidesWith = CollidesWith;
                    }
                }
            }
        }

        /// <summary>
        /// The mask is also pushed to the current body immediately, so the stored mask and the
        /// body's mask stay in step.
        /// </summary>
        public virtual Category CollidesWith
        {
            get { return _collidesWith; }
            set
            {
                _collidesWith = value;

                if (PhysicalBody != null)
                {
                    PhysicalBody.CollidesWith = _collidesWith;
                }
            }
        }

        /// <summary>
        /// Values are in pixels, converted to and from simulation units. Reading returns
        /// Vector2.Zero when there is no world or body, and writing in that state throws
        /// ArgumentException.
        /// </summary>
        public Vector2 PixelWorldPosition
        {
            get
            {
                if (PhysicalWorld == null || PhysicalBody == null)
                {
                    return Vector2.Zero;
                }

                return ConvertUnits.ToDisplayUnits(PhysicalBody.Position);
            }
            set
            {
                if (PhysicalWorld == null || PhysicalBody == null)
                {
                    throw new ArgumentException();
                }

                PhysicalBody.Position = ConvertUnits.ToSimUnits(value);
            }
        }
        /// <summary>
        /// The rectangle is centred on the body position and has the texture's size. Integer
        /// halving rounds down, so a 31x20 texture at pixel (100,50) gives a rectangle at (85,40)
        /// sized 31x20.
        /// </summary>
        public virtual Rectangle PixelWorldRectangle
        {
            get
            {
                if (PhysicalWorld == null || PhysicalBody == null)
                {
                    return Rectangle.Empty;
                }

                var offsetLocation = ConvertUnits.ToDisplayUnits(PhysicalBody.Position).ToPoint();

                var w = WidthOfTexture; ;
                var h = HeightOfTexture;

                var position = new Point(offsetLocation.X - w / 2, offsetLocation.Y - h / 2);
                var size = new Point(w, h);

                return new Rectangle(position, size);
            }
        }
        public virtual float Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        public virtual int LifeSpanMilliseconds { get; set; }
        public virtual SpriteRemovedReason IsRemovedReason { get; set; }

        /// <summary>
        /// Acts only on an actual change. Removing disables the body. Restoring clears the creation
        /// time, so the lifespan counts again from the next Update, and defers re-enabling the body
        /// to the next Draw.
        /// </summary>
        public bool IsRemoved
        {
            get { return _isRemoved; }
            set
            {
                if (value != _isRemoved)
                {
                    _isRemoved = value;

                    if (_isRemoved)
                    {
                        if (PhysicalBody != null)
                            PhysicalBody.Enabled = false;
                    }
                    else
                    {
                        _creationTime = null;
                        _setEnabledAtNextDraw = true;
                    }
                }
            }
        }

        public virtual void OnRemoved()
        {
        }

        public bool IsRecycled { get; private set; }

        /// <summary>
        /// Needs a PhysicalBody. Set values are wrapped into a positive range before being stored,
        /// so -π/2 is stored as 3π/2.
        /// </summary>
        public virtual float Rotation
        {
            get
            {
                return PhysicalBody.Rotation;
            }
            set
            {
                var angle = new Angle(value, AngleType.Radian);

                angle.WrapPositive();

                PhysicalBody.Rotation = angle.Radians;
            }
        }
        /// <summary>
        /// Rounding to four decimals removes tiny floating-point residue. For example, cos(π/2)
        /// comes out near -4e-8 and is rounded to 0, so a rotation of π/2 yields exactly (0,1)
        /// after normalising.
        /// </summary>
        public Vector2 DrawRotationVector
        {
            get
            {
                var normalizedRotation = new Vector2((float)Math.Cos(Rotation), (float)Math.Sin(Rotation));

                var rotX = (float)Math.Round(normalizedRotation.X, 4);
                var rotY = (float)Math.Round(normalizedRotation.Y, 4);

                normalizedRotation = new Vector2(rotX, rotY);
                normalizedRotation.Normalize();

                return normalizedRotation;
            }
        }

        /// <summary>
        /// The first call fixes the creation time to the current total game time, so age is
        /// measured from first use rather than from construction.
        /// </summary>
        public virtual TimeSpan GetCreationTime(GameTime gameTime)
        {
            if (!_creationTime.HasValue)
            {
                _creationTime = gameTime.TotalGameTime;
            }

            return _creationTime.Value;
        }
        protected virtual void Reset()
        {
        }

        private double GetTimeAlive(GameTime gameTime)
        {
            return gameTime.TotalGameTime.TotalMilliseconds - this.GetCreationTime(gameTime).TotalMilliseconds;
        }

        public virtual void Initialise()
        {
            PhysicalBody.CollisionCategories = PhysicalCategory;
            PhysicalBody.CollidesWith = CollidesWith;
        }

        /// <summary>
        /// Base drawing only re-enables the body after a revival, and PhysicalBody must be set
        /// while that flag is on.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, Point offsetLocation)
        {
            if (_setEnabledAtNextDraw)
            {
                PhysicalBody.Enabled = true;
                _setEnabledAtNextDraw = false;
            }
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (_setEnabledAtNextDraw)
            {
                PhysicalBody.Enabled = true;
                _setEnabledAtNextDraw = false;
            }
        }

        /// <summary>
        /// Each modifier receives the pixel position left by the previous one, so their order
        /// matters. Animated properties are fetched through their generators every frame, and null
        /// results are skipped. For example, a sprite created at 2000 ms with a 500 ms lifespan is
        /// removed on the first Update after 2500 ms. A lifespan of zero or less never expires.
        /// </summary>
        public virtual void Update(Rectangle screenBounds, GameTime gameTime)
        {
            if (SpritePositionModifiers != null)
            {
                foreach (var modifier in SpritePositionModifiers)
                {
                    PhysicalBody.Position = ConvertUnits.ToSimUnits(modifier.ModifyFinalSpritePosition(this, gameTime, ConvertUnits.ToDisplayUnits(PhysicalBody.Position), screenBounds));
                }
            }

            foreach (var propertyGenerator in AnimatedProperties)
            {
                var property = propertyGenerator();

                property?.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }

            if (LifeSpanMilliseconds > 0)
            {
                if (gameTime.TotalGameTime.TotalMilliseconds > GetTotalMillisecondsWhenRemoval(gameTime))
                {
                    Game.RemovePhysicalSprite(this, SpriteRemovedReason.TooOld);
                }
            }
        }

        public double GetMillisecondsUntilRemoval(GameTime gameTime)
        {
            return GetTotalMillisecondsWhenRemoval(gameTime) - gameTime.TotalGameTime.TotalMilliseconds;
        }

        /// <summary>
        /// Returns the absolute total game time, in milliseconds, at which the lifespan ends. It
        /// also fixes the creation time if that is not yet set.
        /// </summary>
        public double GetTotalMillisecondsWhenRemoval(GameTime gameTime)
        {
            return GetCreationTime(gameTime).TotalMilliseconds + LifeSpanMilliseconds;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the Id, the body and the same
        /// list references.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
