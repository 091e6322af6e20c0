/*
 * A Farseer body that keeps a reference back to the sprite that owns it, so code holding the body
 * can reach the sprite.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public class SpriteBody : Body
    {
        public SpriteBody(SpriteBase sprite, World world, Vector2 position = default(Vector2), float rotation = 0, BodyType bodyType = BodyType.Static, object userdata = null)
            : base(world, position, rotation, bodyType, userdata)
        {
            Sprite = sprite;
        }

        public SpriteBase Sprite { get; set; }
    }
}
