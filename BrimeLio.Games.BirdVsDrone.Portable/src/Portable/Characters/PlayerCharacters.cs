/*
 * Exposes one shared static instance of each of the seven playable characters, created when the
 * class is first initialised.
 */
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class PlayerCharacters : GameCharacters<GameCharacter>
    {
        /// <summary>
        /// The loading screen builds its character image from this instance's texture animation.
        /// </summary>
        public static readonly Sunny Sunny = new Sunny();

        public static readonly Speedy Speedy = new Speedy();

        public static readonly Minnie Minnie = new Minnie();

        public static readonly Blaze Blaze = new Blaze();

        public static readonly Homer Homer = new Homer();

        public static readonly Merlin Merlin = new Merlin();

        public static readonly Quadro Quadro = new Quadro();
    }
}
