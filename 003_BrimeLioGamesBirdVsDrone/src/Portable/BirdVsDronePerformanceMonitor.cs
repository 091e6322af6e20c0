using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    /// <summary>
    /// Holds one named timing measurement per profiled section of update and draw.
    /// </summary>
    public class BirdVsDronePerformanceMonitor
    {

        public PhysicsGame Game { get; private set; }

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
