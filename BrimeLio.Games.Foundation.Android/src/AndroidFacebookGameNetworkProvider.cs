/*
 * Connects the game to Facebook sign-in on Android, using the activity and the permission list
 * given at construction. Sign-in state is not kept here: it is read from the Facebook SDK's
 * current access token. So IsSignedIntoGameNetwork, Username and the sign-in tasks all reflect
 * what the SDK holds at the moment they are read. Both public sign-in methods go through one
 * private method, which logs in or out only when the requested state differs from the current one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BrimeLio.Games.BaseClasses.Portable;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;

namespace BrimeLio.Games.Foundation.Android
{
    public class AndroidFacebookGameNetworkProvider : IGameNetworkProvider
    {
        global::Android.App.Activity _activity;
        IEnumerable<string> _permissions;

        public AndroidFacebookGameNetworkProvider(global::Android.App.Activity activity, IEnumerable<string> permissions)
        {
            _activity = activity;
            _permissions = permissions;
        }

        public GameNetworkType GameNetworkTypeUsed 
        { 
            get
            {
                return GameNetworkType.Facebook;
            }
        }

        Task<bool?> SignIntoGameNetwork(bool login)
        {

            // IsSignedIntoGameNetwork never returns null, so the HasValue checks always pass. The
            // state changes only when login is true while signed out, or false while signed in.
            if((!IsSignedIntoGameNetwork.HasValue || login == true && IsSignedIntoGameNetwork.HasValue && IsSignedIntoGameNetwork.Value)
                || login == false && IsSignedIntoGameNetwork.HasValue && !IsSignedIntoGameNetwork.Value)
            {
                //Don't need to login or logout
            }
            else    //The sign-in state has to change
            {
                //Log out if signed in
                if (IsSignedIntoGameNetwork.Value)
                {
                    LoginManager.Instance.LogOut();
                }
                else //not signed in, sign in
                {
                    // The stored permissions are copied into a new List for the SDK call, so this
                    // class never changes the caller's enumerable.
                    LoginManager.Instance.LogInWithReadPermissions(_activity, new List<string>(_permissions));
                }
            }

            // This task is started at once and reads the token when it runs.
            return Task.Run<bool?>(() => { return AccessToken.CurrentAccessToken != null; });
        }

        public Task<bool?> SignIntoGameNetworkWithReadPermission(bool doLogin)
        {
            return SignIntoGameNetwork(doLogin);
        }

        // The provider holds only the permissions it was given, so a publish sign-in asks for those.
        public Task<bool?> SignIntoGameNetworkWithPublishPermission(bool doLogin)
        {
            return SignIntoGameNetwork(doLogin);
        }


        public string Username
        {
            get
            {
                // Returns an empty string, not null, when signed out or when the SDK has no
                // profile yet.
                if(IsSignedIntoGameNetwork == true && Profile.CurrentProfile != null)
                {
                    return Profile.CurrentProfile.Name;
                }
                return string.Empty;
            }
        }

        public bool? IsSignedIntoGameNetwork 
        { 
            get
            {
                return AccessToken.CurrentAccessToken != null;
            }
        }

        public bool HasPublishPermission 
        {
            get
            {
                // Always false, whatever permissions were requested.
                return false;
            }
        }

        public bool CanShareImages
        {
            get
            {
                return true;
            }
        }
    }
}
