namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the form factor of the device the game is running on.
    /// </summary>
    public enum DeviceFormFactor
    {
        /// <summary>
        /// Unknown covers devices that fit none of the other categories.
        /// </summary>
        Phone,
        Tablet,
        Desktop,
        Unknown
    }
}
