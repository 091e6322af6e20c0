/*
 * Groups one timer per update stage (map, tile, sprite base and texture sprite) for a single game.
 * The game and prefix passed in are shared by every timer, and callers wrap each stage in
 * BeforeCall and AfterCall on the matching property.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public class BaseClasses_PerformanceMonitor
    {
        public BaseClasses_PerformanceMonitor(PhysicsGame game, string prefix)
        {
            Game = game;
            // Each timer uses output frequency 0 and anomaly threshold 6. With no sample-state
            // list it samples only while the game is Running, and it starts anomaly testing once
            // it has more than 25000 samples.
            Map_Update = new PerformanceMeasurement(game, prefix, "Map.Update", 0, 6, true, 25000, null);
            Tile_Update = new PerformanceMeasurement(game, prefix, "Tile.Update", 0, 6, true, 25000, null);
            TextureSprite_Update = new PerformanceMeasurement(game, prefix, "TextureSprite.Update", 0, 6, true, 25000, null);
            // This timer keeps sampling but never pauses the debugger on a slow call.
            TextureSprite_Update.BreakOnAnomoly = false;
            TextureSprite_BaseUpdate = new PerformanceMeasurement(game, prefix, "TextureSprite_BaseUpdate", 0, 6, true, 25000, null);
            TextureSprite_PlayAnimation = new PerformanceMeasurement(game, prefix, "TextureSprite_PlayAnimation", 0, 6, true, 25000, null);
            TextureSprite_CurrentAnimation_Update = new PerformanceMeasurement(game, prefix, "TextureSprite_CurrentAnimation_Update", 0, 6, true, 25000, null);
            SpriteBase_Update = new PerformanceMeasurement(game, prefix, "SpriteBase_Update", 0, 6, true, 25000, null);
        }
        public PhysicsGame Game { get; private set; }
        public PerformanceMeasurement Map_Update { get; private set; }
        public PerformanceMeasurement Tile_Update { get; private set; }
        public PerformanceMeasurement TextureSprite_Update { get; private set; }
        public PerformanceMeasurement TextureSprite_BaseUpdate { get; private set; }
        public PerformanceMeasurement TextureSprite_PlayAnimation { get; private set; }
        public PerformanceMeasurement TextureSprite_CurrentAnimation_Update { get; private set; }
        public PerformanceMeasurement SpriteBase_Update { get; internal set; }
    }
}
