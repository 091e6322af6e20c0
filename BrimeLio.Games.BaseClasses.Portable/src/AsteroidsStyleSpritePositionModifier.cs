/*
 * Wraps a sprite's final position around the viewport edges. A point past the left edge moves to
 * the right edge and one past the right moves to the left, and the same holds for top and bottom.
 * The two axes are checked independently, and a point inside the viewport or exactly on an edge is
 * returned unchanged. For example, with a viewport spanning X 0 to 800, X of -3 becomes 800.
 */
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class AsteroidsStyleSpritePositionModifier : ISpritePositionModifier
    {
        public Vector2 ModifyFinalSpritePosition(SpriteBase sprite, GameTime gameTime, Vector2 originalPosition, Rectangle viewPort)
        {
            float newX = originalPosition.X;
            float newY = originalPosition.Y;
            if (originalPosition.X < viewPort.Left)
            {
                newX = viewPort.Right;
            }
            else if (originalPosition.X > viewPort.Right)
            {
                newX = viewPort.Left;
            }
            if (originalPosition.Y < viewPort.Top)
            {
                newY = viewPort.Bottom;
            }
            else if (originalPosition.Y > viewPort.Bottom)
            {
                newY = viewPort.Top;
            }

            return new Vector2(newX, newY);
        }
    }
}
