/*
 * Base for input events: each subclass fixes the source type, and IsHandled is a settable flag
 * shared by all of them.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class InputEvent
    {
        public abstract InputSourceType SourceType { get; }

        public bool IsHandled { get; set; }
    }
}
