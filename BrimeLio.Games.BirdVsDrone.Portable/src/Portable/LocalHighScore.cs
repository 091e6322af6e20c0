/*
 * Adds the id of the character used for the run to a high score entry.
 */
using System;
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class LocalHighScore : HighScore
    {
        public Int32 CharacterUsed { get; set; }
    }
}
