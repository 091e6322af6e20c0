using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrimeLio.Games.BaseClasses.Portable;
using Xamarin.Facebook;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Xamarin.Facebook.Login.Widget;

namespace BrimeLio.Games.Foundation.Android
{
    /// <summary>
    /// Holds a Graph request callback and an app id for achievement requests, on top of the shared
    /// portable base.
    /// </summary>
    public class AchievementsHelper : AchievementsHelperBase
    {
        GraphRequest.ICallback _defineAchievementsCallback;
        string _facebookAppId;
    }
}
