/*
 * Defines the Minnie bird character as fixed values: id 2, the Mines special ability with a mine
 * icon, a pink colour pair and no premium requirement. It sets speed scale 1.2 and boost factor
 * 1.75, and its other movement values come from BirdCharacter. Its unlock threshold is the XP of
 * the rank at index 2 in Rank.AllRanks.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class Minnie : BirdCharacter
    {
        public override int Id
        {
            get { return 2; }
        }

        public override string Name
        {
            get { return "minnie"; }
        }

        public override string Description
        {
            get { return "it's payback time"; }
        }

        public override float SpeedScale
        {
            get { return 1.2f; }
        }

        public override float SpeedIncreaseFactor
        {
            // Same as Sunny, and between Blaze's 1.5 and Speedy's 2.0.
            get { return 1.75f; }
        }

        public override BirdSpecialAbilityEnum SpecialAbility
        {
            get { return BirdSpecialAbilityEnum.Mines; }
        }

        public override Color PrimaryColor
        {
            get { return Color.DeepPink; }
        }

        public override Color SecondaryColor
        {
            get { return Color.HotPink; }
        }

        public override int UnlockNumber
        {
            get { return Rank.AllRanks[Id].XPRequired; }
        }

        public override int AbilityIconFrames
        {
            get { return 1; }
        }

        public override string AbilityIconTexture
        {
            get { return "Buttons/FireButton/mine"; }
        }

        public override float AbilityIconFrametime
        {
            get { return 300; }
        }

        public override bool RequiresPremium
        {
            get { return false; }
        }
    }
}
