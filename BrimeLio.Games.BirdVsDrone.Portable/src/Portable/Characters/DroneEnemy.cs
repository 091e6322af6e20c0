/*
 * Builds a drone enemy's layered animation: an under-chassis base, a chassis tinted with a random
 * palette colour, an untinted black-detail layer, then one spinning rotor per offset. GetAnimation
 * stores the chosen colour in _droneColor before calling LoadRotorBladeAnimations, because the
 * rotors read that field for their tint. Subclasses can change the texture folder, colour choice,
 * rotor offsets and rotor loading through the virtual members. GetSignAssetNameForDroneColor maps
 * each palette colour to a sign asset name.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Extensions;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class DroneEnemy : EnemyCharacter
    {
        /// <summary>
        /// Static and shared by all drones for both colour picks and rotor speed jitter.
        /// </summary>
        protected static Random rand = new Random();
        /// <summary>
        /// Base rotor speed, set to 500 by the constructor; each rotor gets a small random offset
        /// from it.
        /// </summary>
        protected int _rotationsPerSecond;
        /// <summary>
        /// Overwritten on every GetAnimation call, so it holds the colour of the most recent call.
        /// </summary>
        private Color _droneColor;

        /// <summary>
        /// Eight colours, each of which has a matching branch in GetSignAssetNameForDroneColor.
        /// </summary>
        private static Color[] droneColors = new[]
        {
            Color.DarkGray, // Spy-class
            Color.DodgerBlue, // Amazon-class
            Color.Yellow, // Couriers-class
            Color.Green, // Garbage-class
            Color.White, // Police-class
            Color.DeepPink, // Flowers-class
            Color.Red, // Dominoes-class
		    Color.Orange  // Goggles-class
        };

        public override int Id
        {
            get { return 1; }
        }

        public override string Name
        {
            get { return "Drone"; }
        }

        public DroneEnemy()
        {
            _rotationsPerSecond = 500;
        }

        /// <summary>
        /// Inserted into every asset path, so by default the rotor loads from
        /// "Sprites/Drone/rotor".
        /// </summary>
        protected virtual string TextureFolderName
        {
            get { return "Drone"; }
        }

        protected virtual Color GetDroneColour()
        {
            return droneColors[rand.Next(0, droneColors.Length)];
        }

        public override CompositeTextureAnimation GetTextureAnimation(ContentManager content)
        {
            throw new NotSupportedException();
        }

        public override ISpriteAnimation GetAnimation(SpriteBase parent, ContentManager content)
        {
            // Must run before LoadRotorBladeAnimations, which tints the rotors with this field.
            _droneColor = GetDroneColour();
            var compositeAnimation = new CompositeSpriteAnimation(new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/{0}/under_chassis", TextureFolderName)), 0, 1));
            var chassis = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/{0}/drone_chassis", TextureFolderName)), 0, 1) { Color = _droneColor };
            compositeAnimation.AddChildAnimation(chassis);
            var blackBits = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/{0}/drone_blackbits", TextureFolderName)), 0, 1);
            compositeAnimation.AddChildAnimation(blackBits);

            LoadRotorBladeAnimations(parent, compositeAnimation, content);

            return compositeAnimation;
        }

        protected virtual void LoadRotorBladeAnimations(SpriteBase parent, CompositeSpriteAnimation animation, ContentManager content)
        {
            foreach (var rotorBladeOffset in RotorBladeOffsets)
            {
                var rotorBlade = new SingleSpriteAnimation(parent, content.Load<Texture2D>(string.Format("Sprites/{0}/rotor", TextureFolderName)), 0, 1) { Color = _droneColor };
                // Next(-5, 5) returns -5 to 4, so with the base of 500 each rotor spins at 495 to
                // 504 and the rotors differ slightly.
                rotorBlade.RotationsPerSecond = _rotationsPerSecond + rand.Next(-5, 5);
                rotorBlade.OriginType = SpriteAnimationOriginTypeEnum.SelfCenter;
                // The offset places this rotor relative to the root animation; one rotor is added
                // per entry in RotorBladeOffsets.
                animation.AddChildAnimation(rotorBlade, rotorBladeOffset);
            }
        }

        /// <summary>
        /// Four corners, 64 units out on each axis; a new array is built on every read, so changing
        /// a returned array has no effect on later reads.
        /// </summary>
        protected virtual Point[] RotorBladeOffsets
        {
            get
            {
                return new[]
                {
                    new Point(-64, -64),
                    new Point(64, -64),
                    new Point(64, 64),
                    new Point(-64, 64)
                };
            }
        }

        /// <summary>
        /// Uses exact colour equality, so any colour outside the palette, including a slightly
        /// different shade, returns null. For example, Color.Red gives "dominoes".
        /// </summary>
        protected virtual string GetSignAssetNameForDroneColor(Color droneColor)
        {
            string signAssetName = null;
            if (droneColor == Color.Red)
            {
                signAssetName = "dominoes";
            }
            else if (droneColor == Color.Yellow)
            {
                signAssetName = "couriers";
            }
            else if (droneColor == Color.DarkGray)
            {
                signAssetName = "spy";
            }
            else if (droneColor == Color.DeepPink)
            {
                signAssetName = "flowers";
            }
            else if (droneColor == Color.Green)
            {
                signAssetName = "garbage";
            }
            else if (droneColor == Color.DodgerBlue)
            {
                signAssetName = "amazon";
            }
            else if (droneColor == Color.White)
            {
                signAssetName = "police";
            }
            else if (droneColor == Color.Orange) {
                signAssetName = "goggles";
            } 
            return signAssetName;
        }
    }
}
