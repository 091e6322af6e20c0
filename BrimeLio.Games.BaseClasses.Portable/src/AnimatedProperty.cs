using Microsoft.Xna.Framework;
using MonoGame.Extended.Tweening;
using Point = Microsoft.Xna.Framework.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using RectangleF = MonoGame.Extended.RectangleF;
using Size2 = MonoGame.Extended.Size2;
using System;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Animates a value from an initial to a target value, with separate durations, easings and
    /// delays for the entering and exiting directions. Direction must be set before Play, because
    /// Play and the tween factory both read it.
    /// </summary>
    public class AnimatedProperty<T> : ITweenable<T>, IUpdateable where T : struct 
    {
        /// <summary>
        /// The tweening object that really does the animation.
        /// </summary>
        private PropertyTween<T> _tween;

        /// <summary>
        /// The duration to apply to the enter part of the lifetime.
        /// </summary>
        private float _enterDurationSeconds;

        /// <summary>
        /// The duration to apply to the exit part of the lifetime.
        /// </summary>
        private float _exitDurationSeconds;

        /// <summary>
        /// The easing function to apply when entering. Easing defines how and when
        /// the animation is performed relative to time.
        /// </summary>
        private EasingFunction _enterFunction;

        /// <summary>
        /// The easing function to apply when exiting. 
        /// </summary>
        private EasingFunction _exitFunction;

        /// <summary>
        /// Signifies whether this tween is describing the entering or exiting behaviors.
        /// </summary>
        private TweenDirection _direction;

        /// <summary>
        /// The optional function to call when the tween has completed playing.
        /// </summary>
        private Action _onComplete;

        /// <summary>
        /// Defines an optional pause to add when entering.
        /// </summary>
        private float _entryDelaySeconds = 0f;

        /// <summary>
        /// Defines an optional pause to add when exiting.
        /// </summary>
        private float _exitDelaySeconds = 0f;

        /// <summary>
        /// The value that is the 'current' position in the tween sequence. 
        /// </summary>
        private T _tweenedValue;

        /// <summary>
        /// True if a tweening operation should only be performed after a certain amount of time has elapsed,
        /// false if the tweening operation can be performed immediately.
        /// </summary>
        private bool _playAfterDelay = false;

        /// <summary>
        /// The number of seconds that a tweening operation is from the tweening operation being performed.
        /// When > 0, the delay is counted down and no tweening is performed.
        /// When <= 0, the delay is ignore and the tween is performed.
        /// </summary>
        private float _remainingDelay = 0f;
        
        /// <summary>
        /// The tween direction to use.
        /// </summary>
        public TweenDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        public bool IsPlaying
        {
            get
            {
                // A pending delay counts as playing, so callers waiting on IsPlaying also wait out
                // the delay, not just the tween itself.
                return _remainingDelay > 0 || Tween.IsPlaying;
            }
        }
        public void Stop()
        {
            _remainingDelay = 0;
            _playAfterDelay = false;
            Tween.Stop();
        }
        public void Reset()
        {
            // Only the delay is restored; the tween and the tweened value are left as they are, so
            // a later Play is still needed to restart the motion.
            _remainingDelay = Direction == TweenDirection.Entering ? _entryDelaySeconds : _exitDelaySeconds;
        }

        /// <summary>
        /// When entering, defines the starting value.
        /// </summary>
        public T EnteringInitialValue { get; private set; }

        /// <summary>
        /// When entering, defines the end value.
        /// </summary>
        public T EnteringTargetValue { get; private set; }
        public T TweenedValue
        {
            get
            {
                // While the delay is counting down, the direction's initial value is reported
                // instead of the stored value, so a delayed animation holds its start value.
                if (_remainingDelay > 0)
                {
                    if (Direction == TweenDirection.Entering)
                        return EnteringInitialValue;
                    else
                    {
                        return ExitingInitialValue;
                    }
                }
                return _tweenedValue;
            }
            private set
            {
                _tweenedValue = value;
            }
        }
        /// <summary>
        /// When tweening is performed, this field is responsible for tweening.
        /// </summary>
        private PropertyTween<T> Tween
        {
            get
            {
                // If the tween needs a new tween object, create the object.
                if (_tween == null || _tween.IsComplete)
                {
                    // The tween is built lazily and rebuilt once the previous one completes,
                    // taking the target, duration and easing of whichever direction is current at
                    // that moment. The getter and setter route through TweenedValue, so reads
                    // during a delay see the initial value.
                    _tween = new PropertyTween<T>(
                        () => TweenedValue,
                        value => TweenedValue = value,
                        Direction == TweenDirection.Entering ? EnteringTargetValue : ExitingTargetValue,
                        Direction == TweenDirection.Entering ? _enterDurationSeconds : _exitDurationSeconds,
                        Direction == TweenDirection.Entering ? _enterFunction : _exitFunction);
                    // A freshly built tween is stopped at once so it never advances until Play or
                    // Update explicitly starts it.
                    _tween.Stop();
                }
                return _tween;
            }
            set
            {
                _tween = value;
            }
        }

        /// <summary>
        /// When exiting, defines the starting value.
        /// </summary>
        public T ExitingInitialValue { get; private set; }

        /// <summary>
        /// When exiting, defines the end value.
        /// </summary>
        public T ExitingTargetValue { get; private set; }

        
        /// <summary>
        /// Creates a new instance of the Animated Property class.
        /// </summary>
        /// <param name="enterDurationSeconds"></param>
        /// <param name="exitDurationSeconds"></param>
        /// <param name="enteringTargetValue"></param>
        /// <param name="exitingTargetValue"></param>
        /// <param name="enteringInitialValue"></param>
        /// <param name="exitingInitialValue"></param>
        /// <param name="enterFunction"></param>
        /// <param name="exitFunction"></param>
        public AnimatedProperty(float enterDurationSeconds, float exitDurationSeconds, T enteringTargetValue, T exitingTargetValue, T enteringInitialValue, T exitingInitialValue, EasingFunction enterFunction, EasingFunction exitFunction, float entryDelaySeconds = 0f, float exitDelaySeconds = 0f)
        {
            _enterDurationSeconds = enterDurationSeconds;
            _exitDurationSeconds = exitDurationSeconds;
            EnteringTargetValue = enteringTargetValue;
            ExitingTargetValue = exitingTargetValue;
            EnteringInitialValue = enteringInitialValue;
            ExitingInitialValue = exitingInitialValue;
            _enterFunction = enterFunction;
            _exitFunction = exitFunction;
            _entryDelaySeconds = entryDelaySeconds;
            _exitDelaySeconds = exitDelaySeconds;
        }

        /// <summary>
        /// Causes the animation to begin playing. When the animation has completed
        /// the 'onComplete' function will be called.
        /// </summary>
        /// <param name="onComplete">The function to call when the animation has completed.</param>
        public void Play(Action onComplete = null)
        {
            _onComplete = onComplete;
            // Dropping the old tween forces the getter to build a new one for the current
            // direction, so a direction change between plays picks up the other target and easing.
            Tween = null;
            if (Direction == TweenDirection.Entering)
            {
                // The start value is set before the tween is built, because the tween reads its
                // start from the getter when it is constructed.
                TweenedValue = EnteringInitialValue;
                _remainingDelay = _entryDelaySeconds;
            }
            else if (Direction == TweenDirection.Exiting)
            {
                TweenedValue = ExitingInitialValue;
                _remainingDelay = _exitDelaySeconds;
            }
            else throw new NotImplementedException();
            // A zero or negative delay starts at once; otherwise Update starts the tween once the
            // countdown reaches zero or below.
            if (_remainingDelay <= 0)
            {
                Tween.Play();
            }
            else _playAfterDelay = true;
        }

        /// <summary>
        /// Advances the animation by the elapsed time.
        /// </summary>
        /// <param name="elapsedSeconds"></param>
        public void Update(double elapsedSeconds)
        {
            // The countdown can overshoot below zero; the leftover time is not carried into the
            // tween, so the tween starts on the next Update after the delay runs out.
            if (_remainingDelay > 0) _remainingDelay -= (float)elapsedSeconds;
            else if (_playAfterDelay)
            {
                _playAfterDelay = false;
                Tween.Play();
            }
            if (Tween.IsPlaying)
            {
                // Completion is predicted before updating, so the exact target value can be forced
                // afterwards rather than relying on the last eased sample. For example, with a 1
                // second duration at 0.95 seconds, a 0.1 second frame completes.
                bool completing = Tween.CurrentTime + elapsedSeconds >= Tween.Duration;
                Tween.Update((float)elapsedSeconds);
                if (completing)
                {
                    if (Direction == TweenDirection.Entering) TweenedValue = EnteringTargetValue;
                    else TweenedValue = ExitingTargetValue;
                    // The callback is cleared after it runs, so it fires once per Play even if
                    // Update keeps running.
                    _onComplete?.Invoke();
                    _onComplete = null;
                }
            }

        }
    }
}
