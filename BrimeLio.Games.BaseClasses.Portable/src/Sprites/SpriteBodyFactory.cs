using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    /// <summary>
    /// Creates the physical body of a sprite: a SpriteBody that carries the sprite, so collision
    /// handlers can reach it through the fixture's body.
    /// </summary>
    public static class SpriteBodyFactory
    {
        /// <summary>
        /// One circle fixture of the given radius, in simulation units.
        /// </summary>
        public static SpriteBody CreateCircle(SpriteBase sprite, World world, float radius, float density, Vector2 position, BodyType bodyType = BodyType.Static, object userData = null)
        {
            var body = new SpriteBody(sprite, world, position, 0, bodyType, userData);
            body.CreateCircleFixture(radius);
            return body;
        }
    }
}
