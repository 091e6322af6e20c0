namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    ///     Mimics the ICloneable interface, but is for the tweening engine.
    /// </summary>
    public interface IPclCloneable
    {
        /// <summary>
        ///     Clones the object.
        /// </summary>
        object Clone();
    }
}
