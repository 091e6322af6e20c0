/*
 * Builds eleven PerformanceMeasurement objects in the constructor and exposes each through its own
 * property. All of them share the same game and prefix and differ only in their name string. Every
 * setter is private, so the set of measurements is fixed once construction finishes.
 */
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    /// <summary>
    /// Holds one named timing measurement per profiled section of update and draw.
    /// </summary>
    public class BirdVsDronePerformanceMonitor
    {
        /// <summary>
        /// Every measurement is created here, so each property is non-null once the constructor
        /// returns.
        /// </summary>
        public BirdVsDronePerformanceMonitor(PhysicsGame game, string prefix)
        {
            Game = game;
            // Each line repeats the same trailing arguments. Changing one section's settings means
            // editing only its line; changing them for all sections means editing all eleven.
            DrawVisibleWrappedSprites = new PerformanceMeasurement(game, prefix, "DrawVisibleWrappedSprites", 0, 6, true, 25000, null);
            Update = new PerformanceMeasurement(game, prefix, "Update", 0, 6, true, 25000, null);
            Base_Update = new PerformanceMeasurement(game, prefix, "Base_Update", 0, 6, true, 25000, null);
            DrawNonWrappedSprites = new PerformanceMeasurement(game, prefix, "DrawNonWrappedSprites", 0, 6, true, 25000, null);
            // The names of these four entries start with DrawNonWrappedSprites, so they can be
            // grouped under that section when the results are read.
            DrawNonWrappedSprites_Intersects = new PerformanceMeasurement(game, prefix, "DrawNonWrappedSprites_Intersects", 0, 6, true, 25000, null);
            DrawNonWrappedSprites_ForLoop = new PerformanceMeasurement(game, prefix, "DrawNonWrappedSprites_ForLoop", 0, 6, true, 25000, null);
            DrawNonWrappedSprites_Draw = new PerformanceMeasurement(game, prefix, "DrawNonWrappedSprites_Draw", 0, 6, true, 25000, null);
            DrawNonWrappedSprites_Remove = new PerformanceMeasurement(game, prefix, "DrawNonWrappedSprites_Remove", 0, 6, true, 25000, null);
            Update_CloudsNear = new PerformanceMeasurement(game, prefix, "Update_CloudsNear", 0, 6, true, 25000, null);
            Update_CloudsMedium = new PerformanceMeasurement(game, prefix, "Update_CloudsMedium", 0, 6, true, 25000, null);
            Update_CloudsFar = new PerformanceMeasurement(game, prefix, "Update_CloudsFar", 0, 6, true, 25000, null);
        }

        /// <summary>
        /// This is the same PhysicsGame instance that is passed to every measurement.
        /// </summary>
        public PhysicsGame Game { get; private set; }

        /// <summary>
        /// Adding a section takes both a new property here and a matching constructor line, or the
        /// property stays null.
        /// </summary>
        public PerformanceMeasurement DrawVisibleWrappedSprites { get; private set; }
        public PerformanceMeasurement Update { get; private set; }
        public PerformanceMeasurement Base_Update { get; private set; }
        public PerformanceMeasurement DrawNonWrappedSprites { get; private set; }
        public PerformanceMeasurement DrawNonWrappedSprites_Intersects { get; private set; }
        public PerformanceMeasurement DrawNonWrappedSprites_ForLoop { get; private set; }
        public PerformanceMeasurement DrawNonWrappedSprites_Draw { get; private set; }
        public PerformanceMeasurement DrawNonWrappedSprites_Remove { get; private set; }
        public PerformanceMeasurement Update_CloudsNear { get; private set; }
        public PerformanceMeasurement Update_CloudsMedium { get; private set; }
        public PerformanceMeasurement Update_CloudsFar { get; private set; }
        
    }
}
