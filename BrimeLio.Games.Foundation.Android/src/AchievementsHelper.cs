using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using BrimeLio.Games.BaseClasses.Portable;
using Xamarin.Facebook;

namespace BrimeLio.Games.Foundation.Android
{
    /// <summary>
    /// Holds a Graph request callback and an app id for achievement requests, on top of the shared
    /// portable base. Abstract: it implements none of the base's members and nothing creates it.
    /// </summary>
    public abstract class AchievementsHelper : AchievementsHelperBase
    {
        GraphRequest.ICallback _defineAchievementsCallback;
        string _facebookAppId;
    }
}
