// Plain stand-ins for the Xamarin.Facebook members the app calls, because the Facebook SDK can't be
// had here. No sign-in service is rebuilt: the login never signs in, so there is never an access
// token or a profile.
using System.Collections.Generic;

namespace Xamarin.Facebook
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
    }

    public class Profile
    {
        public static Profile CurrentProfile { get; private set; }

        public string Name { get; private set; }
    }

    public class GraphRequest
    {
        public interface ICallback
        {
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginManager
    {
        public static LoginManager Instance { get; } = new LoginManager();

        public void LogOut()
        {
        }

        public void LogInWithReadPermissions(Android.App.Activity activity, ICollection<string> permissions)
        {
        }
    }
}
