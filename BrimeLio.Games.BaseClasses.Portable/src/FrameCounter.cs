/*
 * Measures frames per second over a sliding time window. Each Update queues the frame's elapsed
 * time and adds it to the running totals, then drops the oldest frames until the window fits
 * within SamplePeriod seconds. The rate is the frame count divided by the time that remains in the
 * window.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class FrameCounter
    {
        private Queue<double> _frameDeltas = new Queue<double>();

        public FrameCounter(double samplePeriod)
        {
            SamplePeriod = samplePeriod;
        }

        public double SamplePeriod { get; set; }

        public long TotalFrames { get; private set; }

        public double TotalSeconds { get; private set; }

        public double CurrentFramesPerSecond { get; private set; }

        public void Update(GameTime gameTime)
        {
            double elapsedSeconds = gameTime.ElapsedGameTime.TotalSeconds;

            // Frames with no elapsed time are neither queued nor counted.
            if (elapsedSeconds <= 0)
                return;
            _frameDeltas.Enqueue(elapsedSeconds);

            TotalSeconds += elapsedSeconds;
            TotalFrames += 1;

            // Drops the oldest frames until the window is no longer than SamplePeriod, keeping at
            // least the newest frame.
            while (TotalSeconds > SamplePeriod && _frameDeltas.Count > 1)
            {
                TotalSeconds -= _frameDeltas.Dequeue();
                TotalFrames -= 1;
            }

            // For example, with a SamplePeriod of 1 and frames of 1/60 second, the 61st frame
            // pushes the total past 1. One frame is then dropped, leaving 60 frames over 1 second,
            // which gives 60 frames per second.
            CurrentFramesPerSecond = TotalFrames / TotalSeconds;
        }
    }
}
