namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Specifies a Mouse input indicating a specific mouse button has been pressed.  In some cases,
    /// for example on a mobile device, where input is specified as emulated mouse input, then the
    /// device interface is providing that functionality, not the library.  For example, if a
    /// touchscreen is emulating a mouse, it may be that there is no left and right mouse button,
    /// per-se.  However, the accompanying input interface should provide methods to simulate a
    /// 'single' 'double' or 'right' tap, which equate to Mouse left mouse button , double left mouse button
    /// or right mouse button). 
    /// </summary>
    public enum MouseButtons
    {
        //
        // Summary:
        //     The right mouse button.
        Right = 0,
        //
        // Summary:
        //     The left mouse button.
        Left = 1,
        //
        // Summary:
        //     The middle mouse button.
        Middle = 2
    }
}
