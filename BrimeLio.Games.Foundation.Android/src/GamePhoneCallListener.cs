/*
 * Pauses the game whenever the phone starts ringing. The game is fetched through the supplied
 * function at each call-state change, and other call states only pass through to the base
 * listener.
 */
using System;
using Android.Telephony;
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.Foundation.Android
{
    public class GamePhoneCallListener : PhoneStateListener
    {
        Func<IPauseGame> _getAndroidGame;

        public GamePhoneCallListener(Func<IPauseGame> androidGame)
        {
            _getAndroidGame = androidGame;
        }

        public override void OnCallStateChanged(CallState state, string incomingNumber)
        {
            if (state == CallState.Ringing)
            {
                _getAndroidGame().PauseGame();
            }

            base.OnCallStateChanged(state, incomingNumber);
        }
    }
}
