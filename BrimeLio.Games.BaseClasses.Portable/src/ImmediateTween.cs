/*
 * Wraps a value that never animates. Every initial, target and tweened value in either direction
 * returns the constructor value, IsPlaying is false, and Update does nothing.
 */
using Microsoft.Xna.Framework;
using System;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class ImmediateTween<T> : ITweenable<T>, IUpdateable where T : struct
    {
        public ImmediateTween(T value)
        {
            EnteringInitialValue = value;
        }

        public T EnteringInitialValue { get; private set; }

        public T EnteringTargetValue { get { return EnteringInitialValue; } }

        public T TweenedValue { get { return EnteringInitialValue; } }

        public T ExitingInitialValue { get { return EnteringInitialValue; } }

        public T ExitingTargetValue { get { return EnteringTargetValue; } }

        public TweenDirection Direction { get; set; }

        /// <summary>
        /// The callback runs at once, inside Play, since there is nothing to wait for; a null
        /// callback is skipped.
        /// </summary>
        public void Play(Action onComplete)
        {
            if (onComplete != null)
                onComplete();
        }

        public bool IsPlaying
        {
            get { return false; }
        }

        public void Update(double elapsedSeconds)
        {
            return;
        }
    }
}
