namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the hardware buttons on a device.
    /// </summary>
    public enum HardwareButtons
    {
        /// <summary>
        /// Back is the only hardware button listed.
        /// </summary>
        Back
    }
}
