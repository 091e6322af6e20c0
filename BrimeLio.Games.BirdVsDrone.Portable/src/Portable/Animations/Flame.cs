/*
 * Plays a looping small-flame animation on a parent sprite, cycling four frames of the
 * "flames_small" texture at a default of 250 ms per frame.
 */
using Microsoft.Xna.Framework.Content;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Animations
{
    public class Flame : SingleSpriteAnimation
    {
        public Flame(SpriteBase parent, ContentManager contentManager, float frameTime = 250) : base(parent, contentManager, "flames_small", frameTime, 4, looping: true)
        {
            OriginOffset = new Microsoft.Xna.Framework.Vector2(0, 64);
        }
    }
}
