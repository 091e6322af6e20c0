/*
 * Defines a premium bird that derives from Minnie and swaps mines for lightning. It also changes
 * its colours, Id and unlock rules, while SpeedScale and SpeedIncreaseFactor still come from
 * Minnie. Its unlock XP is read from Rank.AllRanks at index 5, its own overridden Id, not at
 * Minnie's index 2.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    /// <summary>
    /// Derives from Minnie, so it keeps Minnie's speed scale 1.2 and speed increase factor 1.75
    /// while replacing mines with lightning.
    /// </summary>
    public class Merlin : Minnie
    {
        public override int Id
        {
            get { return 5; }
        }

        public override string Name
        {
            get { return "merlin"; }
        }

        public override string Description
        {
            get { return "master of the dark arts"; }
        }

        public override Color PrimaryColor
        {
            get { return Color.Purple; }
        }

        public override Color SecondaryColor
        {
            get { return Color.Yellow; }
        }

        public override BirdSpecialAbilityEnum SpecialAbility
        {
            get { return BirdSpecialAbilityEnum.Lightning; }
        }

        /// <summary>
        /// Minnie does not override this property, so Merlin's false here differs from whatever
        /// BirdCharacter gives Minnie.
        /// </summary>
        public override bool LockOntoEnemyTargets
        {
            get { return false; }
        }

        public override int UnlockNumber
        {
            // Unlock XP is looked up by Id 5 in Rank.AllRanks.
            get { return Rank.AllRanks[Id].XPRequired; }
        }

        public override int AbilityIconFrames
        {
            get { return 1; }
        }

        public override string AbilityIconTexture
        {
            get { return "Buttons/FireButton/lightning"; }
        }

        public override float AbilityIconFrametime
        {
            get { return 300; }
        }

        /// <summary>
        /// Minnie returns false, so premium status is one more value this subclass changes.
        /// </summary>
        public override bool RequiresPremium
        {
            get { return true; }
        }
    }
}
