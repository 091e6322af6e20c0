/*
 * Implements IGameNetworkProvider for a game with no online network. It reports network type None,
 * a fixed username, not signed in and no publish or image-sharing permission, and both sign-in
 * calls complete immediately with false.
 */
using System.Threading.Tasks;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class NullGameNetworkProvider : IGameNetworkProvider
    {
        public GameNetworkType GameNetworkTypeUsed
        {
            get
            {
                return GameNetworkType.None;
            }
        }

        public string Username
        {
            get
            {
                return "Player One";
            }
        }

        /// <summary>
        /// Returns false rather than null, so the sign-in state is reported as known.
        /// </summary>
        public bool? IsSignedIntoGameNetwork
        {
            get
            {
                return false;
            }
        }

        public bool HasPublishPermission
        {
            get
            {
                return false;
            }
        }

        public bool CanShareImages
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The returned task has already completed with false: there is no network to sign into.
        /// </summary>
        public Task<bool?> SignIntoGameNetworkWithPublishPermission(bool doLogin)
        {
            return Task.FromResult<bool?>(false);
        }

        /// <summary>
        /// Like the publish variant, this ignores doLogin and returns a task that has already
        /// completed with false.
        /// </summary>
        public Task<bool?> SignIntoGameNetworkWithReadPermission(bool doLogin)
        {
            return Task.FromResult<bool?>(false);
        }
    }
}
