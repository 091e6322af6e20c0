/*
 * Defines a six-slot local high score table whose placeholder entries rotate through three
 * characters.
 */
using System;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class LocalHighScoreTable : HighScoreTable<LocalHighScore>
    {
        public override Int32 HighScoreSlots => 6;

        public override LocalHighScore GenerateFakeHighScore(int position, int highScoreSlots)
        {
            Int32 character;
            // The character cycles by slot: positions 0, 1, 2 and 3 give Minnie, Speedy, Sunny and
            // Minnie. A negative position keeps a negative remainder in C# (for example, -1 % 3 is
            // -1), so it lands on the default Sunny case.
            switch (position % 3)
            {
                case 0:
                    character = PlayerCharacters.Minnie.Id;
                    break;
                case 1:
                    character = PlayerCharacters.Speedy.Id;
                    break;
                case 2:
                    character = PlayerCharacters.Sunny.Id;
                    break;
                default:
                    character = PlayerCharacters.Sunny.Id;
                    break;
            }

            return new LocalHighScore { CharacterUsed = character, Score = 0, Name = "CHAMP" };
        }
    }
}
