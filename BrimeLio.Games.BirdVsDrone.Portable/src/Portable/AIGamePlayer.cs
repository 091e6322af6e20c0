/*
 * Simulates a touch player for automated play: flick gestures are its only supported input, and it
 * feeds the game a randomly aimed flick at long, fixed intervals. GetInputEventsForGameTime keeps
 * three things in instance fields: the game time of its last generated batch, a call counter and
 * the batch itself. Repeated calls for that same game time return the same array, and other calls
 * return an empty array until the counter passes its limit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    internal class AIGamePlayer : GamePlayer
    {
        /// <summary>
        /// Counted in calls that bring a new game time, not in milliseconds, so a flick is produced
        /// on the 401st such call after the previous one.
        /// </summary>
        const Int32 DELAY_LIMIT = 400;
        private Int64 _delay;
        InputEvent[] _cachedInputEvents;
        Double _totalGameTime;
        static Random _random = new Random();

        public AIGamePlayer()
        {
        }

        public override Boolean IsGesturesSupported => TouchControlMethodChosen == TouchControlMethod.FlickStyle;

        public override TouchControlMethod TouchControlMethodChosen => TouchControlMethod.FlickStyle;

        public override Boolean IsGamepadSupported => false;

        public override Boolean IsKeyboardSupported => false;

        public override Boolean IsMouseSupported => false;

        public override InputEvent[] GetInputEventsForGameTime(GameTime gameTime)
        {
            // Compared only against the time of the last generated batch, because _totalGameTime
            // is not updated on empty calls; a stored time of zero means nothing has been
            // generated yet.
            bool useCachedInputEvents = _totalGameTime != 0 && _totalGameTime == gameTime.TotalGameTime.TotalMilliseconds;
            if (_totalGameTime != gameTime.TotalGameTime.TotalMilliseconds)
            {
                _delay++;
            }
            if (!useCachedInputEvents)
            {
                if (_delay > DELAY_LIMIT || _totalGameTime == 0)
                {
                    _delay = 0;
                    _totalGameTime = gameTime.TotalGameTime.TotalMilliseconds;
                    _cachedInputEvents = new InputEvent[2];
                    GestureInputEvent flick = new GestureInputEvent();
                    GestureInputEvent tap = new GestureInputEvent();
                    _cachedInputEvents[0] = flick;
                    _cachedInputEvents[1] = tap;
                    Single x = _random.Next(-999, 1000) / 1000.0f;
                    Single y = _random.Next(-999, 1000) / 1000.0f;

                    // The random direction is normalized and then scaled to a delta of length 800.
                    flick.Delta = new Vector2(x, y); flick.Delta.Normalize(); flick.Delta = flick.Delta * 40 * 20;
                    flick.GestureType = GestureType.Flick;
                }
                else
                {
                    _cachedInputEvents = new InputEvent[0];
                }
            }
            return _cachedInputEvents;
        }
    }
}
