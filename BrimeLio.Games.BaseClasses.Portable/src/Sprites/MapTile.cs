/*
 * Represents one tile of a grid map as a texture sprite with no collision category, placed by its
 * column and row relative to the map's centre. The tile's pixel size is the full width and height
 * of its animation's sprite sheet. Its pixel position is its grid position times that size times
 * Scale. Equality and hashing use only the grid coordinates. The visible-rectangle helpers clip
 * the tile against a world-space view to give the part to draw and where it lands on screen.
 */
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public class MapTile : TextureSprite, IEquatable<MapTile>
    {
        SpriteEffects _spriteEffect;
        Point _mapSizeInTiles;

        private SingleSpriteAnimation _currentAnimation;

        public MapTile(PhysicsGame game, SingleSpriteAnimation animation, int x, int y, SpriteEffects spriteEffect, Point mapSizeInTiles)
            : base(game)
        {
            CurrentAnimation = animation;
            X = x;
            Y = y;
            _spriteEffect = spriteEffect;
            _mapSizeInTiles = mapSizeInTiles;
        }

        public MapTile(PhysicsGame game, Texture2D texture, int x, int y, SpriteEffects spriteEffect, Point mapSizeInTiles)
            : base(game)
        {
            // Wraps the bare texture in a new animation for this tile; the flip passed in is kept
            // on the tile rather than given to that animation.
            CurrentAnimation = new SingleSpriteAnimation(this, texture, 0f, 1, false, SpriteEffects.None, 0, 0);
            X = x;
            Y = y;
            _spriteEffect = spriteEffect;
            _mapSizeInTiles = mapSizeInTiles;
        }

        public override FarseerPhysics.Dynamics.Category PhysicalCategory
        {
            get
            {
                return FarseerPhysics.Dynamics.Category.None;
            }
        }
        /// <summary>
        /// Grid position measured in tiles from the map centre: in a 10 by 8 map, tile (3, 2) sits
        /// at (-2, -2) and tile (5, 4) at (0, 0).
        /// </summary>
        private Vector2 TileOffsetFromOrigin
        {
            get
            {
                var offsetX = 0 - _mapSizeInTiles.X / 2f + this.X; //intit is half of the map width in tiles, wth means we start on the left hand side fo the map
                var offsetY = 0 - _mapSizeInTiles.Y / 2f + this.Y; //intit is half of the map height in tiles, wth means we start on the top of map
                return new Vector2(offsetX, offsetY);
            }
        }


        public int X { get; private set; }

        public int Y { get; private set; }

        /// <summary>
        /// Uses the whole sprite sheet, so it equals one tile only when the sheet holds a single
        /// frame.
        /// </summary>
        public int TilePixelWidth
        {
            get
            {
                return _currentAnimation.SpriteSheet.Width;
            }
        }

        public float TilePixelWidthScaled
        {
            get
            {
                return _currentAnimation.SpriteSheet.Width * this.Scale;
            }
        }

        public int TilePixelHeight
        {
            get
            {
                return _currentAnimation.SpriteSheet.Height;
            }
        }

        public float TilePixelHeightScaled
        {
            get
            {
                return _currentAnimation.SpriteSheet.Height * this.Scale;
            }
        }

        public override SpriteEffects SpriteEffects
        {
            get { return _spriteEffect; }
        }

        public override ISpriteAnimation CurrentAnimation
        {
            get
            {
                return _currentAnimation;
            }
            protected set
            {
                // Anything other than a SingleSpriteAnimation, including null, is stored as null.
                _currentAnimation = value as SingleSpriteAnimation;
            }
        }

        public SingleSpriteAnimation CurrentSingleAnimation
        {
            get
            {
                return _currentAnimation;
            }
        }

        /// <summary>
        /// Continuing the 10 by 8 example with 32-pixel tiles at Scale 2, tile (3, 2) covers (-128,
        /// -128) with size 64 by 64; the corner is truncated to whole pixels.
        /// </summary>
        public Rectangle TileRectangleScaled
        {
            get
            {
                return new Rectangle(PixelOffsetFromOriginScaled.ToPoint(), new Point((int)(this.TilePixelWidth * Scale), (int)(this.TilePixelHeight * Scale)));
            }
        }

        public Vector2 PixelOffsetFromOriginScaled
        {
            get
            {
                return new Vector2(TileOffsetFromOrigin.X * TilePixelWidth * this.Scale, TileOffsetFromOrigin.Y * TilePixelHeight * this.Scale);
            }
        }

        /// <summary>
        /// Two tiles are equal when they share a grid cell, whatever their texture or flip.
        /// </summary>
        public bool Equals(MapTile other)
        {
            return X == other.X && Y == other.Y;
        }

        /// <summary>
        /// Uses the same two coordinates Equals compares; multiplication binds before XOR, so (1,
        /// 2) gives 397 XOR 2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }

        /// <summary>
        /// Both rectangles are in scaled world pixels; the result is Rectangle.Empty when they do
        /// not overlap.
        /// </summary>
        internal Rectangle GetVisibleRectangleInWorldCoords(Rectangle pixelScreenWorldRectangle)
        {
            return Rectangle.Intersect(TileRectangleScaled, pixelScreenWorldRectangle);
        }

        /// <summary>
        /// Shifts the visible part so the view's top-left becomes (0, 0): view (100, 50, 800, 600)
        /// and tile (120, 40, 64, 64) overlap in (120, 50, 64, 54), which is drawn at (20, 0).
        /// </summary>
        internal Rectangle GetVisibleRectangleInScreenCoords(Rectangle pixelScreenWorldRectangle)
        {
            var visibleRectangle = GetVisibleRectangleInWorldCoords(pixelScreenWorldRectangle);

            var screenX = visibleRectangle.X - pixelScreenWorldRectangle.X;
            var screenY = visibleRectangle.Y - pixelScreenWorldRectangle.Y;

            return new Rectangle(new Point(screenX, screenY), visibleRectangle.Size);
        }
    }
}
