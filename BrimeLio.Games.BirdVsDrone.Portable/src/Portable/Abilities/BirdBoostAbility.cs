/*
 * Wraps a Bird in a boost ability sprite whose strength comes from the bird's character data. The
 * constructor keeps the bird and reads its character's SpeedIncreaseFactor once, at construction.
 * The ability reports no physical collision category and opts out of the sprite pool.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Abilities
{
    class BirdBoostAbility : BoostAbilitySprite<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>
    {
        /// <summary>
        /// The boost multiplies the bird's top speed by its character's factor.
        /// </summary>
        public BirdBoostAbility(BirdVsDroneGame game, FarseerPhysics.Dynamics.World world, Bird bird) : base(game, bird, world)
        {
            Bird = bird;
            // Read once here, so a Speedy bird gives 2.0 and a Blaze or Quadro bird gives 1.5.
            SpeedIncreaseFactor = bird.BirdCharacter.SpeedIncreaseFactor;
        }

        public Bird Bird { get; private set; }
        public override bool RegisterPhysicalCollisions
        {
            get { throw new NotImplementedException(); }
        }

        public override float Radius
        {
            get { throw new NotImplementedException(); }
        }

        public override FarseerPhysics.Dynamics.Category PhysicalCategory
        {
            // Category.None places the ability in no Farseer collision category.
            get { return FarseerPhysics.Dynamics.Category.None; }
        }

        public override float Density
        {
            get { throw new NotImplementedException(); }
        }

        public override bool UsesSpritePool
        {
            // Returning false opts this sprite out of the sprite pool.
            get { return false; }
        }
    }
}
