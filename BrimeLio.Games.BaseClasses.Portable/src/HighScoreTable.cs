/*
 * Keeps a fixed-length table of high scores ordered from highest to lowest.
 * InitializeNewHighScoreTable must run first to fill every slot with generated entries. After
 * that, InsertScore finds the new score's position and shifts lower entries down, dropping the
 * last one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Tweening;
using MonoGame.Extended;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public abstract class HighScoreTable<HS> where HS : HighScore
	{

		public HS[] Scores { get; set; }

		public abstract HS GenerateFakeHighScore(int position, int highScoreSlots);

		public void InitializeNewHighScoreTable()
		{
			Scores = new HS[HighScoreSlots];

			for (int i = 0; i < Scores.Length; i++)
				Scores[i] = GenerateFakeHighScore(i,HighScoreSlots);
		}


		public int InsertScore(HS highScore)
		{
			var position = GetHighScorePlacement(highScore.Score);

			if (position != -1)
			{
				// Shifts from the bottom up so each entry is moved before it is overwritten. For
				// example, with 5 slots and position 1, entries 3, 2 and 1 move to 4, 3 and 2, and
				// the old entry 4 is lost.
				for (int i = (Scores.Length - 2); i >= position; i--)
					Scores[i + 1] = Scores[i];

				Scores[position] = highScore;
			}

			return position;
		}

		public int GetHighScorePlacement(int score)
		{
			// A score must be strictly greater to place, so a tie ranks below an existing equal
			// score. The method returns -1 when the score beats none of the entries.
			for (int i = 0; i < Scores.Length; i++)
				if (score > Scores[i].Score)
					return i;

			return -1;
		}

		public abstract int HighScoreSlots { get; }

	}

	public class HighScore
	{
		public virtual int Score { get; set; }

		public virtual string Name { get; set; }
	}
}
