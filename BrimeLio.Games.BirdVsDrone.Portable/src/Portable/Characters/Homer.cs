/*
 * Defines a premium bird as fixed values that override the BirdCharacter defaults: homing missiles
 * as its ability, dark grey and dark green colours, and its speed and zoom numbers. Its unlock
 * cost is not stored here. It is read from Rank.AllRanks at index 4, which is its Id.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    /// <summary>
    /// Premium bird with homing missiles and no lock-on to enemy targets.
    /// </summary>
    public class Homer : BirdCharacter
    {
        /// <summary>
        /// UnlockNumber also uses this as an index into Rank.AllRanks, so changing it changes the
        /// unlock cost, and it must stay within that list.
        /// </summary>
        public override int Id
        {
            get { return 4; }
        }

        public override string Name
        {
            get { return "homer"; }
        }

        public override string Description
        {
            get { return "mass destruction"; }
        }

        public override Color PrimaryColor
        {
            get { return Color.DarkGray; }
        }

        public override Color SecondaryColor
        {
            get { return Color.DarkGreen; }
        }

        public override float SpeedScale
        {
            get { return 1.2f; }
        }

        /// <summary>
        /// Lower than Blaze's 1.5 and Speedy's 2.0, while SpeedScale 1.2 matches Blaze.
        /// </summary>
        public override float SpeedIncreaseFactor
        {
            get { return 1.3f; }
        }

        public override float ExtraZoomFactorOnSpeedIncrease
        {
            get { return 3.0f; }
        }

        /// <summary>
        /// Disabled here, presumably because the missiles choose their own targets.
        /// </summary>
        public override bool LockOntoEnemyTargets
        {
            get { return false; }
        }

        public override BirdSpecialAbilityEnum SpecialAbility
        {
            get { return BirdSpecialAbilityEnum.HomingMissiles; }
        }

        public override int UnlockNumber
        {
            // Unlock XP is looked up by Id 4 in Rank.AllRanks.
            get { return Rank.AllRanks[Id].XPRequired; }
        }

        public override int AbilityIconFrames
        {
            // With a single frame, the 300 frame time below never advances the icon.
            get { return 1; }
        }

        public override string AbilityIconTexture
        {
            get { return "Buttons/FireButton/missile"; }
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
