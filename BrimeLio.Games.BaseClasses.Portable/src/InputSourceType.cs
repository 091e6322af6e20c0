namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Indicates which input instance is responding to an incoming input event.
    /// Note: the coordinates/PressureSensitivity of the virtual thumb sticks/pad can gradually
    /// modify.  For that value, use GetValueOnCanvas.
    /// </summary>
    public enum InputSourceType
    {
        /// <summary>
        /// Touchscreen and Gamepad input may vary continuously within a press. MouseButton and
        /// MousePosition are reported as separate sources.
        /// </summary>
        Touchscreen,
        Keyboard,
        Gamepad,
        Hardware,
        MouseButton,
        MousePosition
    }
}
