/*
 * An input event from a hardware button that carries which button it was and always reports its
 * source as Hardware.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public class HardwareInputEvent : InputEvent
    {
        public HardwareButtons Button { get; set; }

        public override InputSourceType SourceType
        {
            get
            {
                return InputSourceType.Hardware;
            }
        }
    }
}
