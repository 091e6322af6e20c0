/*
 * Builds a grid of map tiles at a given camera distance and draws the parts of it that the camera
 * can see. A constructor turns the per-tile callbacks into MapTile objects, and pre- and
 * post-checks enforce a non-zero grid, a distance in [1, 100) and equal tile pixel sizes. Each
 * Update advances every tile, then recomputes the visible regions using the Camera at this map's
 * distance. The caller then passes one array of those regions to DrawVisibleMapTiles. SpriteBatch
 * and Camera must be assigned before Update or Draw is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using static BrimeLio.Games.BaseClasses.Portable.ToroidalSpace2D;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class Map
    {
        #region Constructors
        
        public Map(PhysicsGame game, int tilesAccross, int tilesDown, float distance, Func<int, int, SingleSpriteAnimation> getSpriteAnimation, Func<int, int, float> getTileScale, MapLimitsBehaviourEnum mapLimitsBehaviour, SpriteEffects spriteEffect)
        {
            this._game = game;
            this._color = Color.White;
            this.CreateMap(tilesAccross, tilesDown, distance, getSpriteAnimation, getTileScale, mapLimitsBehaviour, spriteEffect);
        }

        /// <summary>
        /// Takes one texture per tile and wraps each in a single-frame SingleSpriteAnimation,
        /// tinting every tile with the given colour instead of white.
        /// </summary>
        public Map(PhysicsGame game, int tilesAccross, int tilesDown, float distance, Func<int, int, Texture2D> getTexture2D, Func<int, int, float> getTileScale, MapLimitsBehaviourEnum mapLimitsBehaviour, SpriteEffects spriteEffect, Color color)
        {
            this._game = game;
            this._color = color;
            // The wrapper is created with a null parent because no tile exists yet when the
            // factory runs.
            Func<int, int, SingleSpriteAnimation> getSpriteAnimation = (x, y) => new SingleSpriteAnimation(null, getTexture2D(x, y), 0, 1, false, SpriteEffects.None, 0, 0);
            this.CreateMap(tilesAccross, tilesDown, distance, getSpriteAnimation, getTileScale, mapLimitsBehaviour, spriteEffect);
            // Once the tiles exist, the parent of each tile's main animation is set to that tile,
            // replacing the null passed above.
            foreach (var tile in this.Tiles)
            {
                tile.CurrentAnimation.MainSpriteAnimation.Parent = tile;
            }            
        }

        /// <summary>
        /// Tiles are created column by column: x runs across and y runs down. Each tile receives
        /// its grid coordinates and the full grid size as a Point, and its scale comes from
        /// getTileScale. TilesAccross and TilesDown are set only after every tile has been created,
        /// and the post-checks run last because they need the tiles to exist.
        /// </summary>
        private void CreateMap(int tilesAccross, int tilesDown, float distance, Func<int, int, SingleSpriteAnimation> getSpriteAnimation, Func<int, int, float> getTileScale, MapLimitsBehaviourEnum mapLimitsBehaviour, SpriteEffects spriteEffect)
        {
            this.DoPreChecks(tilesAccross, tilesDown, distance);
            this.Distance = distance;
            this.MapLimitsBehaviour = mapLimitsBehaviour;
            this._tiles = new HashSet<MapTile>();
            for (int x = 0; x < tilesAccross; x++)
            {
                for (int y = 0; y < tilesDown; y++)
                {
                    var tile = new MapTile(this._game, getSpriteAnimation(x, y), x, y, spriteEffect, new Point(tilesAccross, tilesDown));
                    tile.Scale = getTileScale(x, y);
                    this._tiles.Add(tile);
                }
            }
            this.TilesAccross = tilesAccross;
            this.TilesDown = tilesDown;
            this.DoPostChecks();
        }
        #endregion
        #region Properties
        /// <summary>
        /// A hash set has no grid ordering, so tile lookups by coordinate search it linearly.
        /// </summary>
        private HashSet<MapTile> _tiles;
        
        public MapLimitsBehaviourEnum MapLimitsBehaviour { get; private set; }
        public float Distance { get; private set; }

        private PhysicsGame _game;
        private Color _color;

        public SpriteBatch SpriteBatch { get; set; }
        public Camera2D Camera { get; set; }
        public IEnumerable<MapTile> Tiles
        {
            get
            {
                return _tiles.AsEnumerable();
            }
        }
        /// <summary>
        /// Searches every tile and returns default when no tile matches, for example when the
        /// coordinates are outside the grid.
        /// </summary>
        public MapTile TileAtArrayCoordinate(int x, int y)
        {
            return this._tiles.FirstOrDefault(t => t.X == x && t.Y == y);
        }
        public int TilesAccross { get; private set; }
        public int TilesDown { get; private set; }

        /// <summary>
        /// Filled on first read from the first tile's pixel width times its scale, then reused
        /// without being recalculated.
        /// </summary>
        private float? _tilePixelWidthScaled;
        public float TilePixelWidthScaled
        {
            get
            {
                if (!this._tilePixelWidthScaled.HasValue)
                {
                    var tile = this.Tiles.First();
                    this._tilePixelWidthScaled = tile.TilePixelWidth * tile.Scale;
                }
                return this._tilePixelWidthScaled.Value;
            }
        }

        private float? _tilePixelHeightScaled;
        public float TilePixelHeightScaled
        {
            get
            {
                if (!this._tilePixelHeightScaled.HasValue)
                {
                    var tile = this.Tiles.First();
                    this._tilePixelHeightScaled = tile.TilePixelHeight * tile.Scale;
                }
                return this._tilePixelHeightScaled.Value;
            }
        }
        /// <summary>
        /// Unlike the cached tile size, this is recomputed from the first tile on every read. For
        /// example, 10 tiles of 32 px at scale 2 gives 640.
        /// </summary>
        public float PixelWidthScaled
        {
            get
            {
                var tile = this.Tiles.First();
                return tile.TilePixelWidth * tile.Scale * this.TilesAccross;
            }
        }

        public float PixelHeightScaled
        {
            get
            {
                var tile = this.Tiles.First();
                return tile.TilePixelHeight * tile.Scale * this.TilesDown;
            }
        }

        /// <summary>
        /// The map is centred on the world origin, so it extends half its size in each direction.
        /// </summary>
        public Vector2 PixelCentreScaled
        {
            get
            {
                return Vector2.Zero;
            }
        }

        /// <summary>
        /// The pixel centre converted to Farseer simulation units.
        /// </summary>
        public Vector2 PhysicalCentre
        {
            get
            {
                var result = PixelCentreScaled;
                var x = ConvertUnits.ToSimUnits(result.X);
                var y = ConvertUnits.ToSimUnits(result.Y);
                return new Vector2(x, y);
            }
        }

        /// <summary>
        /// Starts at minus half the size on each axis. For example, a 640 by 480 map gives a
        /// rectangle at (-320, -240) that is 640 wide and 480 high.
        /// </summary>
        public Rectangle PixelBoundary
        {
            get
            {
                var centre = this.PixelCentreScaled;
                var width = this.PixelWidthScaled;
                var height = this.PixelHeightScaled;
                return new Rectangle(new Point((int)(centre.X - width / 2), (int)(centre.Y - height / 2)), new Point((int)width, (int)height));
            }
        }

        /// <summary>
        /// Item1 holds the regions covering the screen, and Item2 holds the regions covering a
        /// screen enlarged by 1.5 times. The value is replaced on each Update.
        /// </summary>
        public Tuple<RectangleWithOffset[], RectangleWithOffset[]> VisibleMapTileRegions { get; private set; }
        private Tuple<RectangleWithOffset[], RectangleWithOffset[]> GetVisibleMapTileRegions()
        {
            // Sets the camera to this map's distance so that the screen converts to world pixels
            // at the map's depth.
            this.Camera.SetDistanceFromCamera(this.Distance);
            var screenRect = Camera.ConvertScreenToWorldPixel();
            var multi = 1.5f;
            // Grows the rectangle about its centre. For example, an 800 by 480 view centred at (0,
            // 0) becomes 1200 by 720, starting at (-600, -360).
            var biggerScreenRect = new MonoGame.Extended.RectangleF(screenRect.Center.X - (screenRect.Width * (multi / 2)), screenRect.Center.Y - (screenRect.Height * (multi / 2)), screenRect.Width * multi, screenRect.Height * multi);
            RectangleWithOffset[] tileScreenRegions, biggerScreenRegions;
            // Only the Wrap behaviour is handled here: the screen rectangles are split against the
            // map boundary, and every other behaviour throws. The camera distance is reset inside
            // this branch, after both conversions.
            if (this.MapLimitsBehaviour == MapLimitsBehaviourEnum.Wrap)
            {
                tileScreenRegions = ToroidalSpace2D.GetScreenRegions(this.PixelBoundary, screenRect);
                biggerScreenRegions = ToroidalSpace2D.GetScreenRegions(this.PixelBoundary, biggerScreenRect.ToRectangle());
                this.Camera.ResetDistanceFromCamera();
            }
            else
            {
                throw new NotImplementedException();
            }
            return new Tuple<RectangleWithOffset[], RectangleWithOffset[]>(tileScreenRegions, biggerScreenRegions);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Sets the camera to the map's distance for the whole pass and restores it afterwards.
        /// When byoSpriteBatch is true, the caller must already have called Begin on SpriteBatch.
        /// </summary>
        public void DrawVisibleMapTiles(RectangleWithOffset[] tileRegions, bool byoSpriteBatch = false)
        {
            this.Camera.SetDistanceFromCamera(this.Distance);
            foreach (var region in tileRegions)
            {
                this.DrawTilesInPixelRectangle(region, byoSpriteBatch);
            }
            this.Camera.ResetDistanceFromCamera();
        }

        private void DrawTilesInPixelRectangle(RectangleWithOffset region, bool byoSpriteBatch)
        {
            // Selects the tiles whose scaled rectangle overlaps the region's original rectangle.
            // The query is deferred, so it is evaluated by the loop below.
            var mapTiles = this.Tiles.Where(t => t.TileRectangleScaled.Intersects(region.OriginalRectangle));
            if(!byoSpriteBatch)
                this.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
            foreach (var t in mapTiles)
            {
                var visibleRectangle = t.GetVisibleRectangleInWorldCoords(region.OriginalRectangle);
                if (visibleRectangle != Rectangle.Empty)
                {
                    // Converts the visible part's position within the tile from scaled world
                    // pixels to texture pixels. For example, a tile at 64 and a visible start at
                    // 80 with scale 2 gives source x = 8.
                    var x = Math.Abs((t.PixelOffsetFromOriginScaled.X - visibleRectangle.X) / t.Scale);
                    var y = Math.Abs((t.PixelOffsetFromOriginScaled.Y - visibleRectangle.Y) / t.Scale);
                    // The visible width and height are also divided by the scale, so that drawing
                    // at t.Scale reproduces the visible size.
                    var sourceRectangle = new Rectangle(new Point((int)x, (int)y), new Point((int)(visibleRectangle.Width / t.Scale), (int)(visibleRectangle.Height / t.Scale)));
                    // Shifts the draw position by the region's offset, which moves wrapped regions
                    // to where they appear on screen.
                    var offSetPixelPos = new Point(visibleRectangle.Location.X - region.Offset.X, visibleRectangle.Location.Y - region.Offset.Y);
                    this.SpriteBatch.Draw(t.CurrentSingleAnimation.SpriteSheet, offSetPixelPos.ToVector2(), sourceRectangle, this._color, 0f, Vector2.Zero, t.Scale, t.SpriteEffects, 0);
                }
            }
            if (!byoSpriteBatch)
                this.SpriteBatch.End();
        }
        #endregion
        #region Update
        /// <summary>
        /// Every tile is updated with an empty rectangle as its boundary. After that, the visible
        /// regions are recomputed, so Camera must be set before this runs.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (var t in this._tiles)
            {
                t.Update(new Rectangle(), gameTime);
            }
            this.VisibleMapTileRegions = GetVisibleMapTileRegions();
        }
        #endregion
        #region ChecksAndChanges
        /// <summary>
        /// Only exact zero tile counts are rejected. Distance must lie in [1, 100): 1 passes and
        /// 100 throws.
        /// </summary>
        private void DoPreChecks(int tilesAccross, int tilesDown, float distance)
        {
            if (tilesAccross == 0)
                throw new ArgumentException("Tiles Accross must be greater than zero");
            if (tilesDown == 0)
                throw new ArgumentException("Tiles Down must be greater than zero");
            if (distance < 1.0f || distance >= 100.0f)
                throw new ArgumentException("Distance must be greater than zero and less than 100");
        }

        /// <summary>
        /// Compares the unscaled pixel size of every tile with the first tile and throws on the
        /// first mismatch.
        /// </summary>
        private void DoPostChecks()
        {
            var pixelWidth = this.Tiles.First().TilePixelWidth;
            var pixelHeight = this.Tiles.First().TilePixelHeight;
            foreach (var t in this.Tiles)
            {
                if (t.TilePixelWidth != pixelWidth)
                    throw new ArgumentException("Not all tiles are the same width.");
                if (t.TilePixelHeight != pixelHeight)
                    throw new ArgumentException("Not all tiles are the same height.");
            }
        }
        #endregion
    }
}
