/*
 * Checks AnimatedProperty's timing by feeding update steps by hand, in seconds. An entering tween
 * keeps its start value through its delay, eases to its target and calls back once. A stop during
 * the delay keeps it from ever starting. An exiting tween runs between its own pair of values. The
 * checked values show the entering run going from 2 to 10, and the exiting one from 6 to -4 over
 * half a second.
 */
using BrimeLio.Games.BaseClasses.Portable;
using MonoGame.Extended.Tweening;
using Xunit;

namespace BirdVsDrone.Tests
{
    /// <summary>
    /// AnimatedProperty, which every screen's pop-ins, slides and counting labels run through.
    /// </summary>
    public class AnimationTests
    {
        [Fact]
        public void An_entering_tween_waits_out_its_delay_reaches_its_target_and_calls_back_once()
        {
            var property = new AnimatedProperty<float>(1f, 0.5f, 10f, -4f, 2f, 6f, EasingFunctions.Linear, EasingFunctions.Linear, 0.25f, 0f);
            int calls = 0;

            property.Play(() => calls++);
            // At 0.2 s it is still inside the delay, so the value stays at the entering start of
            // 2.
            property.Update(0.2);
            Assert.True(property.IsPlaying);
            Assert.Equal(2f, property.TweenedValue);

            property.Update(0.1);   // the delay runs out
            property.Update(0.1);   // the tween starts
            property.Update(0.5);
            Assert.InRange(property.TweenedValue, 2.1f, 9.9f);
            // Ten more 0.1 s steps carry it past the end, where it has to stop exactly at 10.
            for (int i = 0; i < 10; i++)
                property.Update(0.1);

            Assert.Equal(10f, property.TweenedValue);
            Assert.False(property.IsPlaying);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void A_tween_stopped_during_its_delay_does_not_start()
        {
            var property = new AnimatedProperty<float>(1f, 0.5f, 10f, -4f, 2f, 6f, EasingFunctions.Linear, EasingFunctions.Linear, 0.25f, 0f);
            bool done = false;

            property.Play(() => done = true);
            property.Update(0.1);
            // The stop comes at 0.1 s, before the delay ends. Fifteen more steps, 1.5 s, would
            // otherwise have finished the tween.
            property.Stop();
            for (int i = 0; i < 15; i++)
                property.Update(0.1);

            Assert.False(property.IsPlaying);
            Assert.False(done);
            Assert.Equal(2f, property.TweenedValue);
        }

        [Fact]
        public void An_exiting_tween_runs_from_the_exiting_values()
        {
            var property = new AnimatedProperty<float>(1f, 0.5f, 10f, -4f, 2f, 6f, EasingFunctions.Linear, EasingFunctions.Linear);
            bool done = false;

            property.Direction = TweenDirection.Exiting;
            property.Play(() => done = true);
            // Play sets the exiting start value at once, before any update.
            Assert.Equal(6f, property.TweenedValue);
            property.Update(0.25);
            // This is halfway through the exiting run: going from 6 to -4 in a straight line gives
            // 1 at the middle.
            Assert.Equal(1f, property.TweenedValue, 3);
            property.Update(0.25);

            Assert.True(done);
            Assert.Equal(-4f, property.TweenedValue);
        }
    }
}
