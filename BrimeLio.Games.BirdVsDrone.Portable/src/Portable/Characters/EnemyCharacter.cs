/*
 * Declares the two animation factories every enemy must supply, plus a PrimaryColor that defaults
 * to white. Both enemies in this document implement only GetAnimation and throw from
 * GetTextureAnimation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public abstract class EnemyCharacter : GameCharacter
    {
        public abstract CompositeTextureAnimation GetTextureAnimation(ContentManager content);

        public abstract ISpriteAnimation GetAnimation(SpriteBase parent, ContentManager content);

        /// <summary>
        /// Neither BugEnemy nor DroneEnemy overrides this, so both report white whatever their
        /// random tint.
        /// </summary>
        public virtual Color PrimaryColor
        {
            get { return Color.White; }
        }
    }
}
