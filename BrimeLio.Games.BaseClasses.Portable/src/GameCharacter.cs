/*
 * Base for a game character, exposing a read-only numeric id and name that subclasses supply.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class GameCharacter
    {
        public abstract int Id { get; }
        public abstract string Name { get; }
    }
}
