/*
 * Defines the basic drone enemy as a pooled sprite. It gets a kinematic circular body of radius
 * 12, takes its animation from the drone enemy character, and has no special abilities. Instances
 * come from CreateDrone, which reuses a free pooled drone and restores its health. Initialise only
 * builds the physics body when the instance does not already have one, so a reused drone keeps its
 * body while its animation is reloaded.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Explosions;

namespace BrimeLio.Games.BirdVsDrone.Portable.Sprites
{
    public class Drone : Enemy
    {
        protected Drone(PhysicsGame game)
            : base(game)
        {
        }

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }

        public static Drone CreateDrone(PhysicsGame game)
        {
            // The pool returns null when no free Drone exists, and a new instance is created in
            // that case.
            var sprite = SpriteBase.GetFreeSprite(typeof(Drone)) as Drone;
            if (sprite == null)
            {
                sprite = new Drone(game);
            }
            else
            {
                // A reused drone comes back at full health. Other state it carried is restored by
                // Initialise or by the base class.
                sprite.HealthPercentage = 100f;
            }
            return sprite;
        }
        
        public override float SpritePhysicalRadius
        {
            get
            {
                return 12;
            }
        }

        public override void Initialise()
        {
            if (PhysicalBody == null) // if not from pool
                PhysicalBody = SpriteBodyFactory.CreateCircle(this, PhysicalWorld, SpritePhysicalRadius, Density, Vector2.Zero, BodyType.Kinematic);
            // The animation is reloaded on every Initialise, pooled or not, so subclasses that
            // override LoadAnimations rebuild their animations here too.
            LoadAnimations();
            base.Initialise();
        }

        public override EnemyCharacter EnemyCharacter
        {
            get { return EnemyCharacters.Drone; }
        }

        protected virtual void LoadAnimations()
        {
            // Content here is the sprite's own content source. DroneBoss loads through
            // Game.Content instead.
            StraightAheadAnimation = EnemyCharacters.Drone.GetAnimation(this, Content);
            // StraightAheadAnimation is not overridden here, so it is CurrentAnimation and this
            // assigns the animation loaded above to itself.
            StraightAheadAnimation = CurrentAnimation;
        }

        public override AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] GetSpecialAbilities(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> sprite)
        {
            // Null means the drone has no special abilities. DroneBoss.FireSpecialAbility checks
            // for null before looping.
            return null;
        }

        public override float TurnRateDegrees
        {
            get
            {
                return Constants.DRONE_TURN_RATE;
            }
        }

        public override bool IsKilledByPlayerCollision
        {
            get
            {
                // Colliding with the player does not destroy this drone.
                return false;
            }
        }

        public override int PointsWhenKilled
        {
            get
            {
                // A fixed score. DroneBoss overrides this to scale with difficulty.
                return 100;
            }
        }
    }
}
