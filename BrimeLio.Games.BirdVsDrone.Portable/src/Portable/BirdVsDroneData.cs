/*
 * Holds one player's saved statistics and settings. The constructor resets every tracked value
 * through StartNewData, and UpdateGameData folds the values from one finished game into the
 * running totals and the local high-score table. The Json.NET OptOut attribute means every public
 * property is serialized unless it is excluded, and that includes the computed getters.
 */
using System;
using BrimeLio.Games.BaseClasses.Portable;
using Newtonsoft.Json;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
	[JsonObject(MemberSerialization.OptOut)]
	public class BirdVsDroneData : IBaseGameData<BirdVsDroneDataUpdateValues, LocalHighScoreTable, LocalHighScore>
	{
		/// <summary>
		/// A game counts as good only when its score is strictly greater than this.
		/// </summary>
		public const int GOOD_GAME_MIN_SCORE = 5000;
		/// <summary>
		/// Games scoring 500 or less do not raise GamesPlayed, yet their score, XP and play time
		/// are still added to the totals.
		/// </summary>
		public const int GAMEPLAYED_SCORE_MINIMUM = 500;

		public BirdVsDroneData()
		{
			StartNewData();
		}

		public void StartNewData()
		{
			// LocalHighScoreValue reads entry 0 of this freshly built table.
			LocalHighScores = new LocalHighScoreTable();
			LocalHighScores.InitializeNewHighScoreTable();
			TotalTimePlayed = TimeSpan.Zero;
			LongestGame = TimeSpan.Zero;
			GamesPlayed = 0;
			GoodGameCount = 0;
			CumulativeScore = 0;
			XP = 0;
			BonusXP = 0;
			LocalHighScoresBroken = 0;
			LongestCombo = 0;
			SignedIntoGameNetwork = GameNetworkType.None;
			ChosenControlMethod = GamePlayer.TouchControlMethod.HomingInStyle;
			AutoSignIntoGameNetwork = false;
			IsPurchased = false;
			LastInterstitialXP = 0;
			MusicVolume = 3;
			SfxVolume = 3;
			TimesLoaded = 0;
			HideGameplayOverlayScreen = false;
			ShowFireButton = true;
			ReplayTutorial = false;
			GameBeaten = false;
		}

		public void UpdateGameData(BirdVsDroneDataUpdateValues values)
		{
			// Play time is total game time minus the start mark and time spent paused; e.g. 95000
			// − 5000 − 10000 ms gives 80 s.
			var totalPhysicsTimeTaken = TimeSpan.FromMilliseconds(values.GameTime.TotalGameTime.TotalMilliseconds - values.GameStartMS - values.TotalTimePaused);
			
			if(values.CurrentScore > GAMEPLAYED_SCORE_MINIMUM)
				GamesPlayed++;

			if (values.CurrentScore > GOOD_GAME_MIN_SCORE)
				GoodGameCount++;

			BonusXP += values.BonusXP;

			// XP takes coins plus bonus while BonusXP keeps the bonus alone, so XPWithoutBonusXP
			// recovers the coin part; e.g. 40 coins and 10 bonus add 50 to XP, 10 to BonusXP and
			// 40 to XPWithoutBonusXP.
			XP += values.CoinsCollected + values.BonusXP;

			CumulativeScore += values.CurrentScore;
			TotalTimePlayed = TotalTimePlayed.Add(totalPhysicsTimeTaken);

			if (totalPhysicsTimeTaken > LongestGame)
				LongestGame = totalPhysicsTimeTaken;

			if (values.GameLongestCombo > LongestCombo)
				LongestCombo = values.GameLongestCombo;

			var score = new LocalHighScore
			{
				CharacterUsed = values.Character,
				Name = "YOU",
				Score = values.CurrentScore,
			};

			// Position 0 means this game's score went to the top of the table.
			var position = LocalHighScores.InsertScore(score);
			if (position == 0)
				LocalHighScoresBroken++;

			// These two flags are overwritten by the latest game's values rather than accumulated.
			ReplayTutorial = values.ReplayTutorial;
			GameBeaten = values.GameBeaten;
		}

		public bool HideGameplayOverlayScreen { get; set; }

		/// <summary>
		/// Stays true until some game adds non-zero play time.
		/// </summary>
		public bool IsFirstGame 
		{ 
			get
			{
				return TotalTimePlayed == TimeSpan.Zero;
			}
		}

		public bool UseExternalController { get; set; }

		public GameNetworkType SignedIntoGameNetwork { get; set; }

		public int MusicVolume { get; set; }

		public int SfxVolume { get; set; }

		public GamePlayer.TouchControlMethod ChosenControlMethod { get; set; }

		public int LocalHighScoresBroken { get; set; }

		public int GamesPlayed { get; set; }

		public int CumulativeScore { get; set; }

		public int LocalHighScoreValue
		{
			get
			{
				return LocalHighScores.Scores[0].Score;
			}
		}

		public LocalHighScoreTable LocalHighScores { get; set; }

		public int GoodGameCount { get; set; }

		public TimeSpan TotalTimePlayed { get; set; }

		public TimeSpan LongestGame { get; set; }

		public int LongestCombo{ get; set; }

		public bool AutoSignIntoGameNetwork { get; set; }

		public Achievement[] Achievements { get; set; }

		public int XP { get; set; }

		public int XPWithoutBonusXP { get { return XP - BonusXP; } }

		public int BonusXP { get; set; }

		public int LastInterstitialXP { get; set; }

		public bool IsPurchased { get; set; }

		public int TimesLoaded { get; set; }

		public bool ShowFireButton { get; set; }

		public bool ReplayTutorial { get; set; }

		public bool GameBeaten { get; set; }
	}
}
