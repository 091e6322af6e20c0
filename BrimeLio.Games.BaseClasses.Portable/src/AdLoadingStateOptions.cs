namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents the loading state of an advert.
    /// </summary>
    public enum AdLoadingStateOptions
    {
        /// <summary>
        /// Loaded means an advert is buffered and ready to show; Failed and Disabled mean none will
        /// be shown.
        /// </summary>
        Loaded,
        Loading,
        Failed,
        Disabled
    }
}
