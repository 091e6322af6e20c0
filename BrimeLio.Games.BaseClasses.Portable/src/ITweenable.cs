using System;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    ///     Represents a value that can be tweenable.  This has the speed and/or duration, from and towards values, and one or
    ///     more value update calls to progress the values by one game-tick.
    ///     At the moment only supports tweening from 'to' the center of the image, rather than from
    ///     offscreen (negative) coordinates to 'to' the center of the image, but this can probably
    ///     be achieved by setting the values correctly.
    /// </summary>
    public interface ITweenable<T> : IUpdateable
        where T: struct
    {

        /// <summary>
        /// Gets the initial value of the tween (the entering value)
        /// </summary>
        /// <value>
        /// The entering initial value.
        /// </value>
        T EnteringInitialValue { get; }

        /// <summary>
        /// Gets the initial value of the tween (the exiting value)
        /// </summary>
        /// <value>
        /// The exiting initial value.
        /// </value>
        T ExitingInitialValue { get; }

        /// <summary>
        /// Gets the final value for this tween (the entering value)
        /// </summary>
        /// <value>
        /// The entering target value.
        /// </value>
        T EnteringTargetValue { get; }

        /// <summary>
        /// Gets the final value for this tween (the exiting value)
        /// </summary>
        /// <value>
        /// The exiting target value.
        /// </value>
        T ExitingTargetValue { get; }

        /// <summary>
        /// Gets the current value for the tween within this tweening cycle
        /// </summary>
        /// <value>
        /// The tweened value.
        /// </value>
        T TweenedValue { get; }

        /// <summary>
        /// Gets or sets the tween direction
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        TweenDirection Direction { get; set; }

        /// <summary>
        /// Plays a tween animation.  Loops if specified to loop.
        /// </summary>
        /// <param name="onComplete">Called when the 'Play' event completes (non-looping tweens only).</param>
        void Play(Action onComplete = null);

        /// <summary>
        /// Gets a value indicating whether this instance is playing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is playing; otherwise, <c>false</c>.
        /// </value>
        bool IsPlaying { get; }
    }
}
