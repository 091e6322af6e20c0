using System.Threading.Tasks;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Represents an interface to describe a (typically external) Game Network provider library.
    /// </summary>
    public interface IGameNetworkProvider
    {
        /// <summary>
        /// Gets or sets the type of the game network must be set to determine exactly what type this provider represents.
        /// </summary>
        /// <value>
        /// The type of the game network used.
        /// </value>
        GameNetworkType GameNetworkTypeUsed { get; }

        /// <summary>
        /// Logs into the game network if doLogin is true.  This signs the user into a social game
        /// network on a required platform.  Rethrows the ServiceNotAvailableException.
        /// Modifies the Game 'Player' object to contain the player values, and updates the
        /// 'Sounds', 'FontsCollection', 'Graphics', and 'Urls' accordingly. Overwrite to get
        /// more information back.
        /// </summary>
        /// <returns>
        /// The bool value if signed in, and the 'null' value if the sign in process failed.
        /// </returns>
        Task<bool?> SignIntoGameNetworkWithReadPermission(bool doLogin);

        /// <summary>
        /// Signs the into game network with publish permission.
        /// </summary>
        /// <param name="doLogin">if set to <c>true</c> [do login].</param>
        Task<bool?> SignIntoGameNetworkWithPublishPermission(bool doLogin);

        /// <summary>
        /// Gets the username of the signed in player.
        /// </summary>
        /// <value>
        /// The username of the signed in player.
        /// </value>
        string Username { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is signed into the game network
        /// provider.  This can return null, because if the value has not been completely
        /// resolved on the main thread, then it is possible to not know this yet.
        /// </summary>
        /// <value>
        ///     <c> true </c> if this instance is signed in; otherwise, <c> false </c>.
        /// </value>
        bool? IsSignedIntoGameNetwork { get; }

        /// <summary>
        /// Determines whether [has publish permission].
        /// </summary>
        bool HasPublishPermission { get; }

        /// <summary>
        /// Determines whether this instance can share images.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can share images; otherwise, <c>false</c>.
        /// </returns>
        bool CanShareImages { get; }


    }
}
