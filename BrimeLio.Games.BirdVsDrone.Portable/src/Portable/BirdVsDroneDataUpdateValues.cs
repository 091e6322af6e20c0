/*
 * Carries per-update game values as a plain bag of settable auto-properties, with no validation or
 * logic of its own.
 */
using System;
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class BirdVsDroneDataUpdateValues
    {
        public GameTime GameTime { get; set; }

        public Double GameStartMS { get; set; }

        public Double TotalTimePaused { get; set; }

        public Int32 CurrentScore { get; set; }

        public Int32 Character { get; set; }

        public Int32 GameLongestCombo { get; set; }

        public Int32 CoinsCollected { get; set; }

        public Int32 BonusXP { get; set; }

        public Boolean ReplayTutorial { get; set; }

        public Boolean GameBeaten { get; set; }
    }
}
