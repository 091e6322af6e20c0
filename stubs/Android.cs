// Plain stand-ins for the Android members the app calls (activity, views, telephony, the main
// looper), because the Android platform can't be had here. A device is not rebuilt: the telephony
// service only keeps the listeners registered with it, and Ring tells them the phone rings.
using System;
using System.Collections.Generic;

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        protected internal virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        public void StartActivity(Android.Content.Intent intent)
        {
        }
    }

    /// <summary>
    /// How Android calls an activity's lifecycle.
    /// </summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Android.OS.Bundle icicle)
        {
            activity.OnCreate(icicle);
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string TelephonyService = "phone";

        Android.Telephony.TelephonyManager _telephony;

        public object GetSystemService(string name)
        {
            if (name == TelephonyService)
                return _telephony ?? (_telephony = new Android.Telephony.TelephonyManager());
            return null;
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Android.Net.Uri uri)
        {
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        public static Uri Parse(string uriString)
        {
            return new Uri();
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread's message queue. Loop runs what was posted to it, until nothing is left.
    /// </summary>
    public class Looper
    {
        readonly Queue<Action> _messages = new Queue<Action>();

        public static Looper MainLooper { get; } = new Looper();

        public static void Loop()
        {
            while (MainLooper._messages.Count > 0)
                MainLooper._messages.Dequeue()();
        }

        internal void Post(Action action)
        {
            _messages.Enqueue(action);
        }
    }

    public class Handler
    {
        readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }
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

    [Flags]
    public enum PhoneStateListenerFlags
    {
        None = 0,
        CallState = 32
    }

    public class PhoneStateListener
    {
        public virtual void OnCallStateChanged(CallState state, string incomingNumber)
        {
        }
    }

    public class TelephonyManager
    {
        readonly List<PhoneStateListener> _callStateListeners = new List<PhoneStateListener>();

        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            _callStateListeners.Remove(listener);
            if (events.HasFlag(PhoneStateListenerFlags.CallState))
                _callStateListeners.Add(listener);
        }

        /// <summary>
        /// The phone rings: each listener hears of it.
        /// </summary>
        public void Ring(string incomingNumber)
        {
            foreach (var listener in _callStateListeners.ToArray())
                listener.OnCallStateChanged(CallState.Ringing, incomingNumber);
        }
    }
}
