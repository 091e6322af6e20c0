namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the information on a device on which the game is playing.
    /// </summary>
    public interface IDeviceInfo
    {
        /// <summary>
        /// Model and Version are reported by the platform as text; no format is assumed.
        /// </summary>
        string Model { get; }
        string Version { get; }
    }
}
