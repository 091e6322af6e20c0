/*
 * Defines the boss drone, a pooled Drone whose speed, turn rates, fire rate, sight range and
 * damage taken all scale with Difficulty. Its body animation carries a turret and a set of flame
 * animations, all built in LoadAnimations. Each Update aims the turret at the player while the
 * player is within seeing distance, fires the cannonball ability once reloaded and aimed, and
 * shows the flames once health is at or below 40%. The turret's rotation is kept relative to the
 * body, and shots start 390 pixels out along the turret's direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using System;
using System.Collections.Generic;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Abilities;
using BrimeLio.Games.BirdVsDrone.Portable.Animations;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Explosions;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace BrimeLio.Games.BirdVsDrone.Portable.Sprites
{
    public class DroneBoss : Drone
    {
        /// <summary>
        /// TurretRotation reads and writes this animation directly, so LoadAnimations must run
        /// before Update touches the turret.
        /// </summary>
        private CompositeSpriteAnimation _turret;
        /// <summary>
        /// Passed to the boss character just before its animations are built, so each boss's
        /// animation reflects its own count.
        /// </summary>
        private int _droneCreationCount;
        private bool _isOnFire=false;
        private List<FlameWithSmoke> _flames;
        /// <summary>
        /// Shooting is refused when the player is at or closer than this many pixels.
        /// </summary>
        private float _targetTooCloseToShootPixelDistance = 100f;
        /// <summary>
        /// Compared with the turret's step this frame. A step below this value counts as being
        /// aimed at the player.
        /// </summary>
        private float _targetedErrorMarginRadians = 0.1f;
        /// <summary>
        /// The total game time, in milliseconds, of the last shot. It starts at 0, so the first
        /// shot waits until game time passes one full delay.
        /// </summary>
        double _shotLastFiredMS;
        
        protected DroneBoss(PhysicsGame game, int droneCreationCount, float difficulty = 0.0f)
            : base(game)
        {
            _droneCreationCount = droneCreationCount;
            Difficulty = difficulty;
        }

        public override int CoinValue
        {
            get
            {
                return 10;
            }
        }

        public override bool UsesSpritePool
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// A reused boss gets full health plus the new count and difficulty. Its animations are
        /// reloaded so the turret and flames match the new count. _shotLastFiredMS keeps its value
        /// from the previous use.
        /// </summary>
        public static DroneBoss CreateDroneBoss(PhysicsGame game, int droneCreationCount, float difficulty = 0.0f)
        {
            var sprite = SpriteBase.GetFreeSprite(typeof(DroneBoss)) as DroneBoss;
            if (sprite == null)
            {
                sprite = new DroneBoss(game, droneCreationCount, difficulty);
            }
            else
            {
                sprite.HealthPercentage = 100f;
                sprite._droneCreationCount = droneCreationCount;
                sprite.Difficulty = difficulty;
                sprite.LoadAnimations();
            }
            return sprite;
        }

        /// <summary>
        /// Used as an interpolation factor: 0 gives each range's minimum and 1 its maximum.
        /// </summary>
        public float Difficulty { get; private set; }

        public override EnemyCharacter EnemyCharacter
        {
            get { return EnemyCharacters.DroneBoss; }
        }

        /// <summary>
        /// The per-hit damage is 100 divided by the number of hits the boss can take. Difficulty 0
        /// gives 5 hits at 20% each, 1 gives 20 hits at 5% each, and 0.5 gives 12.5 hits at 8%
        /// each.
        /// </summary>
        public override float BaseHitDamagePercent
        {
            get
            {
                float minCount = 5;
                float maxCount = 20;
                float absoluteCount = minCount + (maxCount - minCount) * Difficulty;
                return (1 / absoluteCount * 100f);
            }
        }

        public override float SpritePhysicalRadius
        {
            get
            {
                return 40;
            }
        }

        public override AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] GetSpecialAbilities(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> sprite)
        {
            // Builds a new array with one cannonball ability for this boss on each call.
            // FireSpecialAbility triggers everything returned.
            return new AbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>[] { DroneBossCannonballAbilitySprite.CreateDroneBossCannonballAbilitySprite((Game as BirdVsDroneGame), PhysicalWorld, Content, sprite as DroneBoss)};
        }

        public Vector2 GetNozzlePosition()
        {
            // The shot origin is placed 390 pixels from the boss's PixelWorldPosition along the
            // turret's current direction.
            var barrelTipMagnitude = 390f;
            var turretVector = GetTurretRotationVector();
            var barrelTipRelativePosition = turretVector * barrelTipMagnitude;
            var barrelTipAbsolutePosition = PixelWorldPosition + barrelTipRelativePosition;
            return barrelTipAbsolutePosition;
        }

        public Vector2 GetTurretRotationVector()
        {
            // The body's Rotation is added so the turret angle becomes absolute rather than
            // relative to the body. The π term and the X negation map that angle onto the
            // direction used for the nozzle.
            var turretVector = new MonoGame.Extended.Angle(TurretRotation + Rotation + (float)Math.PI, MonoGame.Extended.AngleType.Radian).ToUnitVector();
            return new Vector2(-turretVector.X, turretVector.Y);
        }

        protected override void LoadAnimations()
        {
            var character = EnemyCharacters.DroneBoss as DroneBossEnemy;
            // EnemyCharacters.DroneBoss is a single shared object, so the count has to be set on
            // it immediately before GetAnimation reads it.
            character.DroneCreationCount = _droneCreationCount;
            StraightAheadAnimation = character.GetAnimation(this, Game.Content);
            // The body is the composite that the turret and chassis flames attach to.
            var body = StraightAheadAnimation as CompositeSpriteAnimation;
            _turret = character.LoadTurretAnimations(this, body, this.Game.Content);
            _flames = character.LoadTurretFlameAnimations(this, this.Game.Content, _turret);
            // Turret and chassis flames share one list, so IsOnFire switches them all together.
            _flames.AddRange( character.LoadChassisFlameAnimations(this, this.Game.Content, body));
            // StraightAheadAnimation is not overridden, so it is CurrentAnimation and this assigns
            // the body animation built above to itself.
            StraightAheadAnimation = CurrentAnimation;
        }

        private bool IsOnFire
        {
            get
            {
                return _isOnFire;
            }
            set
            {
                _isOnFire = value;
                // The guard covers setting the value before LoadAnimations has built the flames.
                if (_flames != null)
                {
                    foreach (var flame in _flames)
                    {
                        flame.IsVisible = _isOnFire;
                    }
                }
            }
        }

        private Vector2 GetPlayerVector()
        {
            // Update takes the angle of this vector to aim the turret and its length as the
            // distance to the player.
            return CalculateWrappedVectorForSprite((Game as BirdVsDroneGame).PlayerShip);
        }

        public override float TurnRateDegrees
        {
            get
            {
                float minTurnDeg = 0.2f;
                float maxTurnDeg = 0.6f;
                // Body turn rate in degrees. At difficulty 0.5, this is 0.2 + 0.4 × 0.5 = 0.4.
                return minTurnDeg + (maxTurnDeg - minTurnDeg) * Difficulty;
            }
        }

        public float TurretTurnRateDegrees
        {
            get
            {
                float minTurnDeg = 0.3f;
                float maxTurnDeg = 3.5f;
                // Turret turn rate, from 0.3 to 3.5 degrees. At difficulty 0.5, this is 1.9.
                return minTurnDeg + (maxTurnDeg - minTurnDeg) * Difficulty;
            }
        }

        public float TurretRotation
        {
            get
            {
                // This value is relative to the body, as computed in Update and recombined with
                // Rotation in GetTurretRotationVector.
                return _turret.Rotation;
            }
            set
            {
                _turret.Rotation = value;
            }
        }

        /// <summary>
        /// Set each frame while the player is within SeeingDistance. Otherwise it keeps its last
        /// value.
        /// </summary>
        public float TurretTargetRotation { get; set; }
        

        public override float GetMaximumSpeed(GameTime gameTime)
        {
            float minSpeedRate = 15f;
            float maxSpeedRate = 47.5f;
            // Difficulty 0 gives 15, 1 gives 47.5, and 0.5 gives 31.25.
            return minSpeedRate + (maxSpeedRate - minSpeedRate) * Difficulty;
        }

        public override int PointsWhenKilled
        {
            get
            {
                // The cast truncates, so points move in steps of 100. Difficulty 0.25 gives 25 ×
                // 100 = 2500, 0.5 gives 5000, and 0 gives no points.
                var count = (int)(Difficulty * 100);
                return 100 * count;
            }
        }

        private float DelayBetweenShotsMS
        {
            get
            {
                float minRoundsPerMinute = 30;
                float maxRoundsPerMinute = 60;
                float roundsPerMinute = minRoundsPerMinute + (maxRoundsPerMinute - minRoundsPerMinute) * Difficulty;
                // Converts rounds per minute to milliseconds between shots. Difficulty 0 gives 30
                // rpm (2000 ms), 1 gives 60 rpm (1000 ms), and 0.5 gives 45 rpm (about 1333 ms).
                return (60f / roundsPerMinute) * 1000;
            }
        }

        private float SeeingDistance
        {
            get
            {
                float minSeeingDistance = 1000;
                float maxSeeingDistance = 1600;
                // The player is tracked within 1000 pixels at difficulty 0 and within 1600 at
                // difficulty 1.
                return minSeeingDistance + (maxSeeingDistance - minSeeingDistance) * Difficulty;
            }
        }

        public override bool IsKilledByPlayerCollision
        {
            get
            {
                return false;
            }
        }

        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            // The player vector is computed twice, once for its angle and once for its length.
            var angleToPlayer = GetPlayerVector().ToAngle();
            var pixelDistanceToPlayer = GetPlayerVector().Length();

            // This is re-evaluated every frame, so the flames also switch off when a reused boss
            // comes back at full health.
            IsOnFire = this.HealthPercentage <= 40;
            if (pixelDistanceToPlayer < SeeingDistance )
            {
                // Subtracting the body's Rotation makes the target relative to the body, matching
                // TurretRotation. The π/2 offset aligns the turret's zero angle with the vector
                // angle.
                TurretTargetRotation = -Rotation + angleToPlayer + (float)Math.PI/2;
                float rotateDeltaRadians;
                // The returned step moves the turret toward its target at TurretTurnRateDegrees.
                // The same step then serves as CanShoot's aiming error.
                CalculateRotateDelta(TurretRotation, TurretTargetRotation, TurretTurnRateDegrees, out rotateDeltaRadians);
                TurretRotation += rotateDeltaRadians;
                // CanShoot records the shot time when it returns true, so it must only be called
                // where a true result leads to firing.
                if (CanShoot(gameTime, rotateDeltaRadians, pixelDistanceToPlayer, DelayBetweenShotsMS))
                {
                    FireSpecialAbility(gameTime);
                }
            }
            if (_flames != null)
            {
                foreach (var flame in _flames)
                {
                    // Runs every frame, even when the player is out of sight, so the flames always
                    // follow the body's current Rotation.
                    flame.Rotation = -Rotation;
                }
            }
            base.Update(screenBounds, gameTime);
        }

        public override void FireSpecialAbility(GameTime gameTime)
        {
            // A fresh ability array is obtained on every shot.
            var sprites = GetSpecialAbilities(this);
            if (sprites != null)
            {
                foreach (var specialAbility in sprites)
                {
                    specialAbility.TriggerSpecialAbility(this, gameTime);
                }
            }
        }

        private bool CanShoot(GameTime gameTime, float rotateDeltaRadians, float pixelDistanceToPlayer, double delayBetweenShotsMS)
        {
            double currentTimeTotalGameMS = gameTime.TotalGameTime.TotalMilliseconds;
            double shootAllowedAfterTimeMS = _shotLastFiredMS + delayBetweenShotsMS;
            bool shootingAllowed = false;
            // Reload requires strictly more than the delay. With the last shot at 5000 ms and a
            // 2000 ms delay, firing is allowed from just after 7000 ms.
            bool isReloaded = currentTimeTotalGameMS > shootAllowedAfterTimeMS;
            bool isTargetedOnPlayer = rotateDeltaRadians < _targetedErrorMarginRadians;
            // The player must be in the open range between 100 pixels and SeeingDistance. The
            // upper bound repeats the check Update has already made.
            bool isCloseEnough = pixelDistanceToPlayer > _targetTooCloseToShootPixelDistance && pixelDistanceToPlayer < SeeingDistance;
            if (isReloaded && isTargetedOnPlayer && isCloseEnough)
            {
                shootingAllowed = true;
                // The time is recorded only when a shot is allowed, so failed checks never push
                // back the next shot.
                _shotLastFiredMS = currentTimeTotalGameMS;
            }
            return shootingAllowed;
        }

    }
}
