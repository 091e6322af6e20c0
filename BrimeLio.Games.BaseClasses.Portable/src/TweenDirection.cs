namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents whether a tween animation is to be entering the canvas or exiting the canvas.
    /// This scales the 'To' and 'From' values correctly.
    /// </summary>
    public enum TweenDirection
    {
        /// <summary>
        /// Entering uses the entering initial and target values; Exiting uses the exiting ones.
        /// </summary>
        Entering,
        Exiting
    }
}
