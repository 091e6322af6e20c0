namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the lowest common denominator for the underlying operating system.
    /// Regretfully, this cannot rely on existing SDK/platform-specific constants, such as
    /// DEBUG/WINDOWS/PLATFORM_OPENGL etc., so they won't compile on the heterogeneous targets.
    /// </summary>
    public enum SupportedPlatform
    {
        /// <summary>
        /// The android operating system
        /// </summary>
        Android,
        /// <summary>
        /// The Microsoft DirectX architecture
        /// </summary>
        DirectX,
        /// <summary>
        /// The Microsoft Universal architecture
        /// </summary>
        WindowsUniversal,
        /// <summary>
        /// The OpenGL architecture
        /// </summary>
        OpenGL,
        /// <summary>
        /// The Apple IOS operating system
        /// </summary>
        Ios,
        /// <summary>
        /// Windows desktop on the Mono (DesktopGL) build
        /// </summary>
        WindowsMono,
        /// <summary>
        /// The Apple macOS operating system
        /// </summary>
        MacOS,
        /// <summary>
        /// The Android emulator
        /// </summary>
        AndroidEmu
    }
}
