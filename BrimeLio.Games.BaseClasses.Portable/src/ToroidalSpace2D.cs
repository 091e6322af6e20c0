using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Defines logic related to toroidal spaces, which are spaces that actually extend in all directions, but we project a single window (screen) over the world. 
    /// For example, a 20x10 world rendered on a 10x10 screen.
    /// </summary>
    public class ToroidalSpace2D
    {
        /// <summary>
        /// A screen-space rectangle paired with the offset that maps it back onto the world region
        /// it shows.
        /// </summary>
        public class RectangleWithOffset
        {
            public RectangleWithOffset(int left, int top, int width, int height, Point offset)
            {
                ModifiedRectangle = new Rectangle(left, top, width, height);
                Offset = offset;
            }
            /// <summary>
            /// Returns the rectangle specified by left, top, width, and height specified in the constructor. This rectangle does not
            /// have the offset applied to it, and may be located in the screen coordinate.
            /// </summary>
            public Rectangle ModifiedRectangle { get; set; }
            /// <summary>
            /// The offset that should be applied to coordinates that are contained in the ModifiedRectangle. For example, calculate Point P. If ModifiedRectangle contains P, then also calculate P + Offset. This is used to invalidate
            /// entities that appear in toroidal worlds. The only issue is that points in the ModifiedRectangle will need to have the offset applied to their points for them to be invalidated.
            /// </summary>
            public Point Offset { get; set; }
            /// <summary>
            /// Returns the rectangle in its original location, that is, the ModifiedRectangle plus the offset.
            /// </summary>
            public Rectangle OriginalRectangle
            {
                get
                {
                    return new Rectangle(ModifiedRectangle.Location.X + Offset.X, ModifiedRectangle.Location.Y + Offset.Y, ModifiedRectangle.Width, ModifiedRectangle.Height);
                }
            }
            /// <summary>
            /// Returns true if the point is contained in any of the rectangles.
            /// </summary>
            /// <param name="point"></param>
            /// <param name="rectangles"></param>
            /// <returns></returns>
            public static bool ContainsPoint(Point point, RectangleWithOffset[] rectangles)
            {
                if (rectangles == null) return false;
                // The test runs against OriginalRectangle, so the point is expected in world
                // coordinates, not screen coordinates.
                return rectangles.Any(r => r.OriginalRectangle.Contains(point));
            }
        }
        /// <summary>
        /// Defines the conceptual world, and the screen window into the world. Returns some number of regions that, when drawn, will draw the world as intended.
        /// </summary>
        /// <param name="world"></param>
        /// <param name="screen"></param>
        public static RectangleWithOffset[] GetScreenRegions(Rectangle world, Rectangle screen)
        {
            // Each clip is how far the screen extends past one world edge, and is zero when it
            // does not. For a world spanning 0 to 20 and a screen spanning -5 to 5, leftClip is 5.
            int leftClip = Math.Max(world.Left - screen.Left, 0);
            int rightClip = Math.Max(screen.Right - world.Right, 0);
            int topClip = Math.Max(world.Top - screen.Top, 0);
            int bottomClip = Math.Max(screen.Bottom - world.Bottom, 0);

            // The remaining width is the part of the screen that still lies inside the world. In
            // the example above, leftScreenWidth is 10 - 5 = 5.
            int rightScreenWidth = rightClip > 0 ? screen.Width - rightClip : 0;
            int leftScreenWidth = leftClip > 0 ? screen.Width - leftClip : 0;
            int bottomScreenHeight = bottomClip > 0 ? screen.Height - bottomClip : 0;
            int topScreenHeight = topClip > 0 ? screen.Height - topClip : 0;

            bool clipsLeft = leftClip > 0;
            bool clipsRight = rightClip > 0;
            bool clipsTop = topClip > 0;
            bool clipsBottom = bottomClip > 0;

            bool fullScreen = !clipsLeft && !clipsRight && !clipsTop && !clipsBottom;
            // Crossing an edge on both axes gives four regions, crossing one axis gives two, and
            // no crossing gives the screen itself. This assumes the screen crosses at most one
            // edge per axis, so it must not be wider or taller than the world.
            RectangleWithOffset[] rectangles = new RectangleWithOffset[(clipsLeft || clipsRight) && (clipsTop || clipsBottom) ? 4 : (fullScreen ? 1 : 2)];
            if (clipsLeft)
            {
                if (clipsTop)
                {
                    // The overhang region takes an offset of plus one world size on each clipped
                    // axis. That maps it onto the opposite side of the world, which is drawn in
                    // its place.
                    rectangles[0] = new RectangleWithOffset(screen.Left, screen.Top, leftClip, topClip, new Point(world.Width, world.Height));
                    rectangles[1] = new RectangleWithOffset(world.Left, screen.Top, leftScreenWidth, topClip, new Point(0, world.Height));
                    rectangles[2] = new RectangleWithOffset(screen.Left, world.Top, leftClip, topScreenHeight, new Point(world.Width, 0));
                    rectangles[3] = new RectangleWithOffset(world.Left, world.Top, leftScreenWidth, topScreenHeight, Point.Zero);
                }
                else if (clipsBottom)
                {
                    rectangles[0] = new RectangleWithOffset(screen.Left, screen.Top, leftClip, bottomScreenHeight, new Point(world.Width, 0));
                    // Past the bottom edge, the offset subtracts the world height, wrapping the
                    // region back to the top of the world.
                    rectangles[1] = new RectangleWithOffset(screen.Left, world.Bottom, leftClip, bottomClip, new Point(world.Width, -world.Height));
                    rectangles[2] = new RectangleWithOffset(world.Left, world.Bottom, leftScreenWidth, bottomClip, new Point(0, -world.Height));
                    rectangles[3] = new RectangleWithOffset(world.Left, world.Bottom - bottomScreenHeight, leftScreenWidth, bottomScreenHeight, Point.Zero);
                }
                else
                {
                    rectangles[0] = new RectangleWithOffset(screen.Left, screen.Top, leftClip, screen.Height, new Point(world.Width, 0));
                    rectangles[1] = new RectangleWithOffset(world.Left, screen.Top, leftScreenWidth, screen.Height, Point.Zero);
                }
            }
            else if (clipsRight)
            {
                if (clipsTop)
                {
                    rectangles[0] = new RectangleWithOffset(screen.Left, screen.Top, rightScreenWidth, topClip, new Point(0, world.Height));
                    rectangles[1] = new RectangleWithOffset(world.Right, screen.Top, rightClip, topClip, new Point(-world.Width, world.Height));
                    rectangles[2] = new RectangleWithOffset(world.Right, world.Top, rightClip, topScreenHeight, new Point(-world.Width, 0));
                    rectangles[3] = new RectangleWithOffset(world.Right - rightScreenWidth, world.Top, rightScreenWidth, topScreenHeight, Point.Zero);
                }
                else if (clipsBottom)
                {
                    rectangles[0] = new RectangleWithOffset(world.Right, screen.Top, rightClip, bottomScreenHeight, new Point(-world.Width, 0));
                    rectangles[1] = new RectangleWithOffset(world.Right, world.Bottom, rightClip, bottomClip, new Point(-world.Width, -world.Height));
                    rectangles[2] = new RectangleWithOffset(screen.Left, world.Bottom, rightScreenWidth, bottomClip, new Point(0, -world.Height));
                    rectangles[3] = new RectangleWithOffset(world.Right - rightScreenWidth, world.Bottom - bottomScreenHeight, rightScreenWidth, bottomScreenHeight, Point.Zero);
                }
                else
                {
                    rectangles[0] = new RectangleWithOffset(world.Right, screen.Top, rightClip, screen.Height, new Point(-world.Width, 0));
                    rectangles[1] = new RectangleWithOffset(world.Right - rightScreenWidth, screen.Top, rightScreenWidth, screen.Height, Point.Zero);
                }
            }
            else if (clipsTop)
            {
                rectangles[0] = new RectangleWithOffset(screen.Left, screen.Top, screen.Width, topClip, new Point(0, world.Height));
                rectangles[1] = new RectangleWithOffset(screen.Left, world.Top, screen.Width, topScreenHeight, Point.Zero);
            }
            else if (clipsBottom)
            {
                rectangles[0] = new RectangleWithOffset(screen.Left, world.Bottom, screen.Width, bottomClip, new Point(0, -world.Height));
                rectangles[1] = new RectangleWithOffset(screen.Left, world.Bottom - bottomScreenHeight, screen.Width, bottomScreenHeight, Point.Zero);
            }
            else
            {
                // The screen lies wholly inside the world, so one region with no offset covers it.
                rectangles[0] = new RectangleWithOffset(screen.Left, screen.Top, screen.Width, screen.Height, Point.Zero);
            }
            return rectangles;
        }
    }
}
