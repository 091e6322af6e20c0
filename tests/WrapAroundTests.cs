using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using Microsoft.Xna.Framework;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// The wrap-around world: the screen regions that draw the sky and the sprites across the world's edges.
    /// </summary>
    public class WrapAroundTests
    {
        static readonly Rectangle World = new Rectangle(0, 0, 200, 100);

        [Theory]
        [InlineData(50, 20, 1)]    // inside the world
        [InlineData(-30, 20, 2)]   // over the left edge
        [InlineData(170, 20, 2)]   // over the right edge
        [InlineData(50, -30, 2)]   // over the top edge
        [InlineData(50, 80, 2)]    // over the bottom edge
        [InlineData(-30, -30, 4)]  // over the top-left corner
        [InlineData(-30, 80, 4)]   // over the bottom-left corner
        [InlineData(170, -30, 4)]  // over the top-right corner
        [InlineData(170, 80, 4)]   // over the bottom-right corner
        public void Regions_cover_the_screen_and_map_back_into_the_world(int left, int top, int expectedRegions)
        {
            var screen = new Rectangle(left, top, 60, 40);

            var regions = ToroidalSpace2D.GetScreenRegions(World, screen);

            Assert.Equal(expectedRegions, regions.Length);
            // Each region lies on the screen, maps back into the world, and together they tile the screen.
            foreach (var r in regions)
            {
                Assert.True(screen.Contains(r.ModifiedRectangle), $"{r.ModifiedRectangle} off screen {screen}");
                Assert.True(World.Contains(r.OriginalRectangle), $"{r.OriginalRectangle} outside the world");
            }
            Assert.Equal(screen.Width * screen.Height, regions.Sum(r => r.ModifiedRectangle.Width * r.ModifiedRectangle.Height));
            for (int i = 0; i < regions.Length; i++)
                for (int j = i + 1; j < regions.Length; j++)
                    Assert.False(regions[i].ModifiedRectangle.Intersects(regions[j].ModifiedRectangle));
        }

        [Fact]
        public void A_point_past_the_left_edge_is_found_at_the_world_right_edge()
        {
            var regions = ToroidalSpace2D.GetScreenRegions(World, new Rectangle(-30, 20, 60, 40));

            Assert.True(ToroidalSpace2D.RectangleWithOffset.ContainsPoint(new Point(190, 30), regions));
            Assert.False(ToroidalSpace2D.RectangleWithOffset.ContainsPoint(new Point(100, 30), regions));
        }
    }
}
