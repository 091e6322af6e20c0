/*
 * Defines the Speedy bird character: id 1, a turbo ability icon, an orange and red colour pair and
 * no premium requirement. It scales both speed and turning by 1.3 and has a boost factor of 2.0,
 * the largest among the bird characters defined here. Its unlock XP comes from Rank.AllRanks at
 * index 1.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class Speedy : BirdCharacter
    {
        public override int Id
        {
            get { return 1; }
        }

        public override string Name
        {
            get { return "speedy"; }
        }

        public override float SpeedScale
        {
            get { return 1.3f; }
        }

        public override float TurnScale
        {
            // The only character here that overrides TurnScale; the others keep the BirdCharacter
            // value.
            get { return 1.3f; }
        }

        public override float SpeedIncreaseFactor
        {
            get { return 2.0f; }
        }

        public override string Description
        {
            get { return "no one is faster"; }
        }

        public override Color PrimaryColor
        {
            get { return Color.DarkOrange; }
        }

        public override Color SecondaryColor
        {
            get { return Color.Red; }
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
            get { return "Buttons/FireButton/turbo"; }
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
