/*
 * Defines the Sunny bird character with id 0, a gold and orange colour pair, its own ability icon
 * and no premium requirement. Of its movement values only the boost factor, 1.75, is changed, and
 * speed, turning and special ability come from BirdCharacter. As id 0 it takes its unlock XP from
 * the first entry of Rank.AllRanks.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class Sunny : BirdCharacter
    {
        public override int Id
        {
            get { return 0; }
        }

        public override string Name
        {
            get { return "sunny"; }
        }

        public override float SpeedIncreaseFactor
        {
            get { return 1.75f; }
        }

        public override string Description
        {
            get { return "the bird with a plan"; }
        }

        public override Color PrimaryColor
        {
            get { return Color.Gold; }
        }

        public override Color SecondaryColor
        {
            get { return Color.DarkOrange; }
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
            get { return "Buttons/FireButton/sunny"; }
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
