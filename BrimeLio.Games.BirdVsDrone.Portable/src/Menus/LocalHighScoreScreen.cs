/*
 * Shows the locally stored high scores as a column of panels, each with its rank number beside it,
 * and slides the panels up from below when the screen is shown. The constructor fetches the table
 * once through the supplied delegate to decide how many panels and rank labels to build. Later the
 * IsHidden setter re-fetches it through the same delegate, and the HighScores setter pushes each
 * score into its panel. While a panel's slide-in plays, Draw keeps its rank number's offset equal
 * to the panel's.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Tweening;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Controls;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class LocalHighScoreScreen : BaseHighScoresScreen<LocalHighScoreTable,LocalHighScore,BirdVsDroneGame>
    {
        /// <summary>
        /// Kept so the table can be fetched again whenever the screen is shown, not only in the
        /// constructor.
        /// </summary>
        private Func<LocalHighScoreTable> _getHighScores;

        public TweenList<ITweenable<Vector2>, Vector2> ButtonSlideIns => _buttonSlideIns ?? (_buttonSlideIns = CreateButtonSlides());

        TweenList<ITweenable<Vector2>, Vector2> _buttonSlideIns;

	    public LocalHighScoreScreen(BirdVsDroneGame game, Func<LocalHighScoreTable> getHighScores) : base(game, AnchorPointEnum.TopCenter, null)
	    {
		    _getHighScores = getHighScores;

			var scores = getHighScores();

		    var firstPanelOffset = new Vector2(0, 128);
			var scoreIncrement = 256;

			// Both arrays are sized from the table read here. The HighScores setter later indexes
			// panels by the new table's positions, so a later table must not hold more scores than
			// this one.
			var panels = new LocalHighScorePanel[scores.Scores.Length];
			HighScoreNumbers = new TextLabel[scores.Scores.Length];
		    for (int i = 0; i < panels.Length; i++)
		    {
			    // Panels are stacked 256 pixels apart, starting at a y of 128, each 1000 wide from 96
			    // in from the left.
			    var scorePanel = new LocalHighScorePanel(game, scores.Scores[i], game.HeadingFont, UIControl.AnchorPointEnum.TopLeft, this, null, firstPanelOffset + new Vector2(96, i * scoreIncrement));
			    // Alternates the spin direction of each panel's character image, clockwise on even
			    // rows.
			    scorePanel.CharacterImage.Animation.RotateClockwise = i % 2 == 0;
                Children.Add(scorePanel);

			    // The rank label is parented to its panel with offset (-44, 96) from its
			    // left-centre anchor and shows i + 1, so the top panel reads 1.
			    var scoreNumber = new TextLabel(
					game: game,
					anchor: UIControl.AnchorPointEnum.LeftCenter,
					font: game.HeadingFont,
					label: (i + 1).ToString(),
					color: Color.White, 
					parent: scorePanel,
					offset: new Vector2(-44, 96));

                Children.Add(scoreNumber);


                HighScoreNumbers[i] = scoreNumber;
                panels[i] = scorePanel;
		    }

            HighScorePanels = panels;


            // The heading and back button are made visible here and given the elastic scale-in
            // tween.
            Heading.IsHidden = false;
	        BackButton.IsHidden = false;
			Heading.DrawingScaleTween = this.CreateDefaultElasticInTween(0.75f, 0.25f, 1f);
			BackButton.DrawingScaleTween = this.CreateDefaultElasticInTween(0.75f, 0.25f, 1f);

			AnimatedProperties.Add(() => ButtonSlideIns);
        }

        TweenList<ITweenable<Vector2>, Vector2> CreateButtonSlides()
        {
            var slides = new TweenList<ITweenable<Vector2>, Vector2>();
            // Six tweens with delays 0.1 to 0.6, one per panel by index.
            for (int i = 0; i < 6; i++)
            {
                slides.Tweens.Add(CreateButtonSlideIn(i * 0.1f + 0.1f));
            }
            return slides;
        }

        AnimatedProperty<Vector2> CreateButtonSlideIn(float entryDelay)
        {
			var easeTime = 0.75f;
			var moveTimePerButton = 0.1f;

	        // Each panel starts one screen height below its place, at (0, height), and eases to
	        // zero with a quartic ease-out, so it rises and decelerates into position.
	        var initialPosition = new Vector2(0, PhysicsGame.Camera.ConvertScreenToWorldPixel().Height);
	        var targetPosition = Vector2.Zero;
	        var defaultPosition = Vector2.Zero;

	        return new AnimatedProperty<Vector2>(easeTime, moveTimePerButton, defaultPosition, Vector2.Zero,
	                            initialPosition, targetPosition, EasingFunctions.QuarticEaseOut,
	                            EasingFunctions.Linear, entryDelay);
        }

        public LocalHighScorePanel[] HighScorePanels { get; private set; }
        public TextLabel[] HighScoreNumbers { get; private set; }

        public override bool IsHidden
        {
            get { return base.IsHidden; }
            set
            {
                // The slide-ins start before the base flag changes. The table is re-read only
                // afterwards, and only when the base's ShouldUpdate is true, so scores saved since
                // construction can reach the panels.
                if (!value)
                {
                    // if we're appearing...
                    ButtonSlideIns.Play();
                }
                base.IsHidden = value;
                if (ShouldUpdate)
                {
                    HighScores = _getHighScores();
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            for (int i = 0; i < HighScorePanels.Length; i++)
            {
                if (ButtonSlideIns.Tweens[i].IsPlaying)
                {
                    // The number copies its panel's offset so both move together; outside a
                    // running tween neither is written.
                    HighScorePanels[i].DrawingOffset = ButtonSlideIns.Tweens[i].TweenedValue;
                    HighScoreNumbers[i].DrawingOffset = HighScorePanels[i].DrawingOffset;
                }
            }
            base.Draw(s);
        }

        public override LocalHighScoreTable HighScores
        {
            get { return _highScores; }
            set
            {
                _highScores = value;
                // Each score is copied into the panel at the same index. The loop runs over the
                // new table, so an empty table changes no panel, and a null value throws when
                // Scores is read.
                for (int i = 0; i < _highScores.Scores.Length; i++)
                {
                    HighScorePanels[i].HighScore = _highScores.Scores[i];
                }
            }
        }

        private LocalHighScoreTable _highScores;


        public override SpriteFont HeadingFont => Game.HeadingFont;
        public override string HeadingText => "high scores";
        public override string BackButtonAssetName => "Buttons/back";
        public override string UnderlayAssetName => Constants.MENU_UNDERLAY_ASSET_NAME;


        public BirdVsDrone.Portable.UI.PlayerRankPanel CoinPanel { get; private set; }
    }
}
