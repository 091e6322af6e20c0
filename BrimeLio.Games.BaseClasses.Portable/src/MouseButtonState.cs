/*
 * Lists three mouse button states: pressed, released and held.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public enum MouseButtonState
    {
        Pressed,
        Released,
        Held
    }
}
