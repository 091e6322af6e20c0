/*
 * Builds a float AnimatedProperty for a control's entry, easing in with ElasticOut after a delay,
 * with Linear as the second easing; defaults are a 0.75 s delay, a 0.25 s duration and a target of
 * 1.
 */
using Microsoft.Xna.Framework;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BirdVsDrone.Portable;

namespace BrimeLio.Games.BirdVsDrone.Extensions
{
    public static class UIControlExtensions
    {
        public static AnimatedProperty<float> CreateDefaultElasticInTween(this UIControl control,
        float entryDelaySeconds = 0.75f,
        float entryDurationSeconds = 0.25f,
        float entryTargetValue = 1.00f)
        {
            // Only duration, target and delay come from the caller; 0.20, both 0.0001 values, 1.0
            // and the last 0.75 are fixed, so every tween built here shares them.
            return new AnimatedProperty<float>(
                entryDurationSeconds,
                0.20f,
                entryTargetValue,
                0.0001f,
                0.0001f,
                1.0000f,
                MonoGame.Extended.Tweening.EasingFunctions.ElasticOut,
                MonoGame.Extended.Tweening.EasingFunctions.Linear,
                entryDelaySeconds,
                0.75f);
        }
    }
}
