namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents a touch sample which occur on specific instances of time during a frame,
    /// rather than something which can be sampled every time a frame is updated.
    /// </summary>
    public enum TouchType
    {
        /// <summary>
        /// Indicates this is a raw 'touch' usually from a tapping event
        /// </summary>
        Touch,
        /// <summary>
        /// Indicates this is a 'gesture' event, which represent swipe or slide movements, not
        /// one-off touch events.
        /// </summary>
        Gesture
    }
}
