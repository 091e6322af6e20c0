/*
 * Defines the Blaze bird character as fixed values: id 3, the Bullets special ability, a fireball
 * ability icon, a black and red colour pair and a premium requirement. It sets speed scale 1.2,
 * boost factor 1.5, poison scale 10 and an extra zoom factor of 3.0. Quadro derives from this
 * class and inherits these speed, poison and zoom values.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class Blaze : BirdCharacter
    {
        public override int Id
        {
            get { return 3; }
        }

        public override string Name
        {
            get { return "blaze"; }
        }

        public override string Description
        {
            get { return "the tables are turning"; }
        }

        public override BirdSpecialAbilityEnum SpecialAbility
        {
            get { return BirdSpecialAbilityEnum.Bullets; }
        }

        public override float PoisonScale
        {
            get { return 10f; }
        }

        public override float SpeedScale
        {
            get { return 1.2f; }
        }

        public override float SpeedIncreaseFactor
        {
            get { return 1.5f; }
        }

        public override float ExtraZoomFactorOnSpeedIncrease
        {
            get { return 3.0f; }
        }

        public override Color PrimaryColor
        {
            get { return Color.Black; }
        }

        public override Color SecondaryColor
        {
            get { return Color.Red; }
        }

        public override int UnlockNumber
        {
            // Uses the virtual Id, so for Blaze this reads Rank.AllRanks[3], and a subclass that
            // overrides Id gets its own rank's XP from this same getter.
            get { return Rank.AllRanks[Id].XPRequired; }
        }

        public override int AbilityIconFrames
        {
            get { return 1; }
        }

        public override string AbilityIconTexture
        {
            get { return "Buttons/FireButton/fireball"; }
        }

        public override float AbilityIconFrametime
        {
            get { return 300; }
        }

        public override bool RequiresPremium
        {
            get { return true; }
        }
    }
}
