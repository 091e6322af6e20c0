/*
 * Lists two map limit behaviours for sprites: None and Wrap.
 */
namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public enum MapLimitsBehaviourEnum
    {
        None,
        Wrap
    }
}
