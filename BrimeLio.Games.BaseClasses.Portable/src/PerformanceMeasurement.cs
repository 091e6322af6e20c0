/*
 * Times one section of code in wall-clock ticks by calling BeforeCall and AfterCall around it. It
 * keeps the sample count, total, maximum and last delta, which can be read in ticks or
 * milliseconds. Samples count only while the game state is in GameSampleStates; outside those
 * states BeforeCall clears the stats and AfterCall does nothing. Once enough samples exist, a call
 * far slower than the running average can pause an attached debugger.
 */
using Microsoft.Xna.Framework.Content;
using System;
using System.Diagnostics;
using System.Linq;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class PerformanceMeasurement 
    {
        private long _totalTicks = 0;
        private long _beforeTicks = 0;
        private long _samples = 0;
        private long _maximum = 0;
        
        public PerformanceMeasurement(PhysicsGame game, string gamePrefix = null, string measurementPrefix = null, int outputFrequency = 0, double anomolyThreshold = 6, bool breakOnAnomoly = true, double samplesBeforeAnomolyTesting = 5000, GameStateEnum[] gameSampleStates = null)
        {
            Game = game;
            GamePrefix = gamePrefix ?? string.Empty;
            Prefix = measurementPrefix ?? string.Empty;
            OutputFrequency = outputFrequency;
            AnomolyThreshold = anomolyThreshold;
            BreakOnAnomoly = breakOnAnomoly;
            SamplesBeforeAnomolyTesting = samplesBeforeAnomolyTesting;
            // A null list means sampling happens only in Running.
            GameSampleStates = gameSampleStates ?? new GameStateEnum[] { GameStateEnum.Running };
        }
        public GameStateEnum[] GameSampleStates { get; set; }
        public double AnomolyThreshold { get; set; }
        public bool BreakOnAnomoly { get; set; }
        public double SamplesBeforeAnomolyTesting { get; set; }
        public string Prefix
        {
            get;
            set;
        }
        public int OutputFrequency
        {
            get;
            set;
        }
        /// <summary>
        /// Must come before AfterCall for the same call, because AfterCall subtracts the ticks
        /// stored here.
        /// </summary>
        public void BeforeCall()
        {
            if (!GameSampleStates.Contains(Game.GameState))
            {
                Reset();
                return;
            }
            // DateTime ticks are 100 ns units, so 10000 ticks make one millisecond, which is the
            // divisor LastDeltaMilliseconds uses.
            _beforeTicks = DateTime.Now.Ticks;
        }
        private void Reset()
        {
            _totalTicks = 0;
            _samples = 0;
            _maximum = 0;
            LastDelta = 0;
        }
        public void AfterCall()
        {
            if (!GameSampleStates.Contains(Game.GameState))
            {
                return;
            }
            var ticks = DateTime.Now.Ticks - _beforeTicks;
            LastDelta = ticks;
            if (ticks > _maximum)
                _maximum = ticks;
            _samples++;
            _totalTicks += ticks;
            // The average already includes this sample. Example: with threshold 6 and an average
            // of 2000 ticks, a call over 12000 ticks (1.2 ms) trips the test once there are more
            // than SamplesBeforeAnomolyTesting samples.
            if (BreakOnAnomoly && SamplesBeforeAnomolyTesting < _samples && LastDelta > Average * AnomolyThreshold)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                    // Stats restart only after the debugger breaks, so the slow sample does not
                    // weigh on the new average; with no debugger attached nothing is cleared.
                    Reset();
                }
            }
        }
        public long LastDelta { get; private set; }
        public float LastDeltaMilliseconds { get { return LastDelta / 10000f; } }
        /// <summary>
        /// Integer division truncates to whole ticks before the result is widened to double. Zero
        /// before any sample.
        /// </summary>
        public double Average { get { return _samples == 0 ? 0 : _totalTicks / _samples; } }
        public float AverageMilliseconds { get { return (float)(Average / TimeSpan.TicksPerMillisecond); } }
        public PhysicsGame Game { get; private set; }
        public string GamePrefix { get; private set; }
        public long Maximum { get { return _maximum; } }
        /// <summary>
        /// Integer division truncates, so 25000 ticks reads as 2 ms.
        /// </summary>
        public int MaximumMilliseconds { get { return (int)(_maximum / TimeSpan.TicksPerMillisecond); } }
        public long Samples { get { return _samples; } }
    }
}
