/*
 * Builds the layered sprite animation for a boss drone, with the colour chosen by how many bosses
 * have been created. GetAnimation assembles the tinted chassis, outline, black parts and spinning
 * rotors. Turret and flame loaders attach further layers to animations passed in, and they return
 * those layers so callers can reach them later. DroneCreationCount must be non-zero before any
 * colour is needed, because GetDroneColour throws on zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Animations;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class DroneBossEnemy : EnemyCharacter
    {
        /// <summary>
        /// Static, so every boss instance draws rotor jitter from one shared sequence.
        /// </summary>
        static protected Random rand = new Random();
        /// <summary>
        /// Base spin rate of each rotor blade before random jitter; the constructor sets it to 200
        /// and subclasses can read it.
        /// </summary>
        protected int _rotationsPerSecond;

        public override int Id
        {
            get { return 1; }
        }

        public override string Name
        {
            get { return "Drone"; }
        }

        public DroneBossEnemy()
        {
            _rotationsPerSecond = 200;
        }

        /// <summary>
        /// Eight blade positions around the chassis; each read builds a new array.
        /// </summary>
        protected Point[] RotorBladeOffsets
        {
            get
            {
                return new []
                {
                    new Point(-256, -267),
                    new Point(8 , -397),
                    new Point(267 , -260),
                    new Point(394 , 8),
                    new Point(258 , 269),
                    new Point(-8 , 396),
                    new Point(-272 , 257),
                    new Point(-394 , -7),
                };
            }
        }

        /// <summary>
        /// Folder under Sprites from which every texture path here is built, such as
        /// Sprites/DroneBoss/rotor; a subclass can point to another folder.
        /// </summary>
        protected virtual String TextureFolderName
        {
            get { return "DroneBoss"; }
        }

        public override CompositeTextureAnimation GetTextureAnimation(ContentManager content)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects the tint of every coloured layer and the IsFinalBoss result; reading either with
        /// a value of zero throws.
        /// </summary>
        public int DroneCreationCount { get; set; }

        /// <summary>
        /// Builds a composite whose root is the tinted chassis colour layer, then adds the untinted
        /// outline, the black parts and the eight rotors as children in that order. Turrets and
        /// flames are not added here.
        /// </summary>
        public override ISpriteAnimation GetAnimation(SpriteBase parent, ContentManager content)
        {
            SingleSpriteAnimation colorAnimation = new SingleSpriteAnimation(
                parent,
                content.Load<Texture2D>(String.Format("Sprites/{0}/drone_chassis_colour", TextureFolderName)));
            colorAnimation.Color = GetDroneColour(DroneCreationCount);
            var animation = new CompositeSpriteAnimation(colorAnimation);

            var outlineAnimation = new SingleSpriteAnimation(parent, content.Load<Texture2D>(String.Format("Sprites/{0}/drone_chassis", TextureFolderName)));
            animation.AddChildAnimation(outlineAnimation);

            var blackBitsAnimation = new SingleSpriteAnimation(parent, content.Load<Texture2D>(String.Format("Sprites/{0}/drone_blackbits", TextureFolderName)));
            animation.AddChildAnimation(blackBitsAnimation);

            // Rotors
            LoadRotorBladeAnimations(parent, animation, content);

            return animation;
        }

        /// <summary>
        /// Makes a turret composite from a tinted colour layer and its outline, adds it as a child
        /// of the given animation, and returns the turret itself, which LoadTurretFlameAnimations
        /// accepts as its parent.
        /// </summary>
        public virtual CompositeSpriteAnimation LoadTurretAnimations(SpriteBase parent, CompositeSpriteAnimation animation, ContentManager content)
        {
            // Load more fine grain control stuff
            var colorAnimation = new SingleSpriteAnimation(parent, content.Load<Texture2D>(String.Format("Sprites/{0}/turret_colour", TextureFolderName)));
            colorAnimation.Color = GetDroneColour(DroneCreationCount);
            var outlineAnimation =
                new SingleSpriteAnimation(parent, content.Load<Texture2D>(String.Format("Sprites/{0}/turret", TextureFolderName)));
            var turretAnimation = new CompositeSpriteAnimation(colorAnimation);
            turretAnimation.AddChildAnimation(outlineAnimation);
            animation.AddChildAnimation(turretAnimation);

            return turretAnimation;
        }

        /// <summary>
        /// Places four flames at fixed offsets on the chassis, created hidden and with IsSmoking
        /// false.
        /// </summary>
        public virtual List<FlameWithSmoke> LoadChassisFlameAnimations(SpriteBase parent, ContentManager content, CompositeSpriteAnimation chassis)
        {
            var offsets = new[]
            {
                new Point(90, -250),
                new Point(-120, -120),
                new Point(-140, 150),
                new Point(160, 200),
            };

            return LoadFlameAnimations(parent, content, false, offsets, chassis);
        }

        /// <summary>
        /// Places one flame at offset (0, 0) on the turret, created hidden and with IsSmoking true.
        /// </summary>
        public virtual List<FlameWithSmoke> LoadTurretFlameAnimations(SpriteBase parent, ContentManager content, CompositeSpriteAnimation turret)
        {
            var offsets = new[]
            {
                new Point(0, 0)
            };

            return LoadFlameAnimations(parent, content, false, offsets, turret, true);
        }

        /// <summary>
        /// Each flame runs at one puff per second, a 1000 ms interval, is centred on itself, and is
        /// attached at its offset. The returned list holds the same flame objects, so callers can
        /// later set IsFlameVisible or IsSmoking on them.
        /// </summary>
        private List<FlameWithSmoke> LoadFlameAnimations(SpriteBase parent, ContentManager content, bool isOnFire, Point[] offsets,
            CompositeSpriteAnimation parentAnimation, bool isSmoking = false)
        {
            var flames = new List<FlameWithSmoke>();
            foreach (var offset in offsets)
            {
                var flame = new FlameWithSmoke(parent, content, isOnFire, isSmoking, 1f);
                flame.OriginType = SpriteAnimationOriginTypeEnum.SelfCenter;
                parentAnimation.AddChildAnimation(flame, offset);

                flames.Add(flame);
            }
            return flames;
        }

        /// <summary>
        /// Adds one rotor blade per offset, each loading the rotor texture, taking the drone tint
        /// and spinning around its own centre.
        /// </summary>
        protected virtual void LoadRotorBladeAnimations(SpriteBase parent, CompositeSpriteAnimation animation, ContentManager content)
        {
            // Load rotor blade animations

            foreach (var offset in RotorBladeOffsets)
            {
                SingleSpriteAnimation bladeAnimation =
                    new SingleSpriteAnimation(parent, content.Load<Texture2D>(String.Format("Sprites/{0}/rotor", TextureFolderName)));
                bladeAnimation.Color = GetDroneColour(DroneCreationCount);
                // Random.Next excludes its upper bound, so with the base of 200 each blade spins
                // at 195 to 204 rotations per second.
                bladeAnimation.RotationsPerSecond = _rotationsPerSecond + rand.Next(-5, 5);
                bladeAnimation.OriginType = SpriteAnimationOriginTypeEnum.SelfCenter;
                animation.AddChildAnimation(bladeAnimation, offset);
            }
        }

        /// <summary>
        /// Only true when the boss's colour is black; GetDroneColour gives black for wave 7 and
        /// above.
        /// </summary>
        public bool IsFinalBoss
        {
            // Negative counts also map to black, so they read as final boss too, and a count of
            // zero throws here.
            get { return (GetDroneColour(DroneCreationCount) == Color.Black); }
        }

        /// <summary>
        /// Maps counts 1 to 6 to fixed colours and every other non-zero count, negatives included,
        /// to black; for example 3 gives DarkGreen and 9 gives Black.
        /// </summary>
        protected Color GetDroneColour(int droneCreationCount)
        {
            // Work out drone colour
            if (droneCreationCount == 0)
            {
                // Zero has no colour and is rejected.
                throw new InvalidOperationException("Drone Boss creation count is invalid.");
            }
            Color colorToUse;
            switch (droneCreationCount)
            {
                case 1:
                    colorToUse = Color.Red;
                    break;
                case 2:
                    colorToUse = Color.Yellow;
                    break;
                case 3:
                    colorToUse = Color.DarkGreen;
                    break;
                case 4:
                    colorToUse = Color.Brown;
                    break;
                case 5:
                    colorToUse = Color.DarkBlue;
                    break;
                case 6:
                    colorToUse = Color.Pink;
                    break;
                default:
                    colorToUse = Color.Black;
                    break;
            }
            return colorToUse;
        }
    }
}
