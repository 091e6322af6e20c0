/*
 * Lays out the player's lifetime statistics as eight name/value rows, white names and yellow
 * values, and fills in the values from the game data when UpdateValues is called. The constructor
 * fixes the row geometry first, then creates every label through AddRowLabel, which adds it to the
 * screen's children; value labels start as "0". UpdateValues formats counts with group separators
 * and times as minutes and seconds or hours and minutes, and it derives a coins-per-hour figure.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.UI;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class StatisticsScreen : BaseStatisticsScreen<BirdVsDroneData, BirdVsDroneGame>
    {
		public TextLabel LocalHighScoresBrokenLabel { get; private set; }
		public TextLabel LocalHighScoresBrokenValue { get; private set; }
		public TextLabel GamesPlayedLabel { get; private set; }
		public TextLabel GamesPlayedValue { get; private set; }
		public TextLabel CumulativeScoreLabel { get; private set; }
		public TextLabel CumulativeScoreValue { get; private set; }
		public TextLabel BestScoreLabel { get; private set; }
		public TextLabel BestScoreValue { get; private set; }
		public TextLabel LongestGameLabel { get; private set; }
		public TextLabel LongestGameValue { get; private set; }
		public TextLabel TotalTimePlayedLabel { get; private set; }
		public TextLabel TotalTimePlayedValue { get; private set; }
        public TextLabel LongestComboLabel { get; private set; }
        public TextLabel LongestComoboValue { get; private set; }

		
        /// <summary>
        /// Replaced by each UpdateValues call, and read only there.
        /// </summary>
        BirdVsDroneData _gameData;

        public override SpriteFont HeadingFont => _game.HeadingFont;
        public override string HeadingText => "Game Statistics";
        public override string BackButtonAssetName => "Buttons/back";
        public override string UnderlayAssetName => Constants.MENU_UNDERLAY_ASSET_NAME;

        /// <summary>
        /// Row geometry read by AddRowLabel: the y of row 0, the spacing between rows, and the x
        /// offsets of the name and value columns.
        /// </summary>
        float firstRowVerticalOffset;
	    float rowVerticalSpacing;
	    float column1HorizontalOffset;
	    float column2HorizontalOffset;


	    BirdVsDroneGame _game;

		public TextLabel CoinsPerHourLabel { get; private set; }
        public TextLabel CoinsPerHourValue { get; private set; }

        /// <summary>
        /// A row per statistic: its name on the left, its value on the right.
        /// </summary>
        public StatisticsScreen(BirdVsDroneGame game, BirdVsDroneData data) : base(game, AnchorPointEnum.TopCenter, null)
        {
            _game = game;
            _gameData = data;
            // These must be set before the AddRowLabel calls below, which read them; otherwise
            // every label would sit at offset zero.
            firstRowVerticalOffset = 256;
            rowVerticalSpacing = 160;
            column1HorizontalOffset = -448;
            column2HorizontalOffset = 448;

            LocalHighScoresBrokenLabel = AddRowLabel("high scores broken", 0, true);
            LocalHighScoresBrokenValue = AddRowLabel("0", 0, false);
            GamesPlayedLabel = AddRowLabel("games played", 1, true);
            GamesPlayedValue = AddRowLabel("0", 1, false);
            CumulativeScoreLabel = AddRowLabel("total score", 2, true);
            CumulativeScoreValue = AddRowLabel("0", 2, false);
            BestScoreLabel = AddRowLabel("best score", 3, true);
            BestScoreValue = AddRowLabel("0", 3, false);
            LongestGameLabel = AddRowLabel("longest game", 4, true);
            LongestGameValue = AddRowLabel("0", 4, false);
            TotalTimePlayedLabel = AddRowLabel("time played", 5, true);
            TotalTimePlayedValue = AddRowLabel("0", 5, false);
            LongestComboLabel = AddRowLabel("longest combo", 6, true);
            LongestComoboValue = AddRowLabel("0", 6, false);
            CoinsPerHourLabel = AddRowLabel("coins per hour", 7, true);
            CoinsPerHourValue = AddRowLabel("0", 7, false);
        }

        private TextLabel AddRowLabel(string text, int row, bool isName)
        {
            // Names and values differ in colour, anchor and x offset (-448 or 448). Both use y =
            // 256 + 160 × row, so row 7 sits at y 1376.
            var label = new TextLabel(_game, AnchorPointEnum.TopCenter, _game.NormalFont, text, isName ? Color.White : Color.Yellow, this,
                isName ? AnchorPointEnum.LeftCenter : AnchorPointEnum.RightCenter,
                offset: new Vector2(isName ? column1HorizontalOffset : column2HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * row));
            Children.Add(label);
            return label;
        }

        public override void UpdateValues(BirdVsDroneData gameData)
        {
	        _gameData = gameData;

			LocalHighScoresBrokenValue.Label = _gameData.LocalHighScoresBroken.ToString();
			GamesPlayedValue.Label = $"{_gameData.GamesPlayed:n0}";
			CumulativeScoreValue.Label = $"{_gameData.CumulativeScore:n0}";
			// Best score comes from the first entry of the local table only once at least one high
			// score has been broken; otherwise it shows 0.
			BestScoreValue.Label = _gameData.LocalHighScoresBroken > 0 
				? $"{_gameData.LocalHighScores.Scores[0].Score:n0}"
				: "0";
			// The custom mm and ss specifiers give the minutes and seconds parts, so a 4 minute 7
			// second game shows "04m 07s".
			LongestGameValue.Label = $"{_gameData.LongestGame:mm}m {_gameData.LongestGame:ss}s";
			TotalTimePlayedValue.Label = $"{_gameData.TotalTimePlayed:hh}h {_gameData.TotalTimePlayed:mm}m";
            LongestComoboValue.Label = _gameData.LongestCombo.ToString();

            // Coins per hour is XP minus bonus XP divided by hours played: 1500 XP with 300 bonus
            // over 30 minutes gives 1200 / 0.5 = 2400. With no time played the division yields
            // infinity or NaN, which the next line shows as 0.
            var coinsPerHour = (_gameData.XP - _gameData.BonusXP) / ((float)_gameData.TotalTimePlayed.TotalMinutes/60f);
            // The n0 format rounds to a whole number with group separators in the current culture.
            CoinsPerHourValue.Label = $"{(float.IsInfinity(coinsPerHour) || float.IsNaN(coinsPerHour)?0:coinsPerHour):n0}";
        }
    }
}
