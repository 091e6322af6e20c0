/*
 * Defines a bird character with id 6 that reuses Blaze but changes its name, description, colours
 * and ability to ThreeWayBullets. Speed, poison and zoom values are inherited from Blaze
 * unchanged. Unlike Blaze it needs no premium, but it sets RequiresBeaten, and it turns off enemy
 * target lock-on.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class Quadro : Blaze
    {
        public override int Id
        {
            get { return 6; }
        }

        public override string Name
        {
            get { return "destructor"; }
        }

        public override string Description
        {
            get { return "this is nuts!"; }
        }

        public override Color PrimaryColor
        {
            get { return Color.DarkGreen; }
        }

        public override Color SecondaryColor
        {
            get { return Color.LightGreen; }
        }

        public override BirdSpecialAbilityEnum SpecialAbility
        {
            get { return BirdSpecialAbilityEnum.ThreeWayBullets; }
        }

        public override bool LockOntoEnemyTargets
        {
            get { return false; }
        }

        public override int UnlockNumber
        {
            // Indexes Rank.AllRanks at 6, so that collection needs at least seven entries.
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
            // Replaces Blaze's true, so the premium requirement does not apply to this character.
            get { return false; }
        }

        public override bool RequiresBeaten
        {
            get { return true; }
        }
    }
}
