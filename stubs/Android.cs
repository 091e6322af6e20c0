// Plain stand-ins for the Android members the app calls (activity, views, telephony), because the
// Android platform can't be had here. A device is not rebuilt: the telephony service only keeps the
// listeners registered with it.
using System;

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible,
        Invisible,
        Gone
    }

    public class View
    {
        public ViewStates Visibility { get; set; }
        public int Height { get; protected set; }
    }
}

namespace Android.Telephony
{
    public enum CallState
    {
        Idle,
        Ringing,
        Offhook
    }

    public class PhoneStateListener
    {
        public virtual void OnCallStateChanged(CallState state, string incomingNumber)
        {
        }
    }
}
