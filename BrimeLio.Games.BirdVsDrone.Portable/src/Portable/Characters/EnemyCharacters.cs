/*
 * Holds one shared instance of each enemy character in static fields.
 */
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class EnemyCharacters : GameCharacters<GameCharacter>
    {
        public static readonly EnemyCharacter Bug = new BugEnemy();
        public static readonly EnemyCharacter Drone = new DroneEnemy();
        /// <summary>
        /// A single shared instance, so its settable DroneCreationCount is seen by every user of
        /// this field.
        /// </summary>
        public static readonly EnemyCharacter DroneBoss = new DroneBossEnemy();
    }
}
