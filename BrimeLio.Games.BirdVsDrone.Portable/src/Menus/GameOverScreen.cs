/*
 * Builds and drives the game-over screen: a summary panel of score, best score, stars, XP, rank
 * and next-level values, a rewarded-video "free stars" button, and back and play-again buttons.
 * The constructor stores the delegates first handed to it and never calls them itself; Refresh and
 * the tween completion callbacks call them later, so the values shown come from game state at that
 * later time. Showing the screen after it was hidden triggers Refresh, which sets target values on
 * the tweened labels. When a tween completes, its callback calls its delegate again and writes the
 * exact formatted figure. Update and Refresh show the free-stars button only while the ads
 * provider reports a loaded, enabled rewarded video, and Draw fades out the next-level pair when
 * the next threshold is int.MaxValue.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable;
using MonoGame.Extended.Tweening;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class GameOverScreen : BaseGameOverScreen<BirdVsDroneGame>
    {
        /// <summary>
        /// Kept as the concrete game type so FreeCoinsAvailable can reach AdsProvider.
        /// </summary>
        private BirdVsDroneGame _game;
        public GameOverScreen(
            BirdVsDroneGame game, 
            Func<int> yourScore, Func<float> bestScore, Func<int> coinsEarnt, Func<int> xpBefore, Func<int> xpAfter,
            Func<string> rankBefore, Func<string> rankAfter, Func<int> nextLevelUpBefore, Func<int> nextLevelUpAfter,
            Func<int> bonusesEarnt) : base(game)
        {
            _game = game;
            // LoadUI runs before the delegate properties are assigned, which works because the
            // completion lambdas only call YourScore, BestScore and the others when a tween
            // finishes. It must run before the DrawingScaleTween assignments below, since
            // BackButton and PlayAgainButton are null until LoadUI creates them.
            LoadUI(game);
            YourScore = yourScore;
            BestScore = bestScore;
            CoinsEarntInGame = coinsEarnt;

            XPBefore = xpBefore;
            XPAfter = xpAfter;
            RankBefore = rankBefore;
            RankAfter = rankAfter;
            NextLevelUpBefore = nextLevelUpBefore;
            NextLevelUpAfter = nextLevelUpAfter;

            BonusesEarnt = bonusesEarnt;

            // Both buttons are created in LoadUI with empty initializers, so these assignments
            // give them their scale tweens.
            BackButton.DrawingScaleTween = this.CreateDefaultElasticInTween(1, .25f, 1f);
            PlayAgainButton.DrawingScaleTween = this.CreateDefaultElasticInTween(1, .25f, 1f);
        }

        /// <summary>
        /// Every control is placed by an offset from the control passed as its parent, so positions
        /// chain. Your score sits at the title plus (-288, 192), and best score at the title plus
        /// (288, 192). XP hangs under BestScoreValue, so it stays in the right column. Rank hangs
        /// under XPValue with a further -288, which puts it at x 0 relative to the title.
        /// </summary>
        void LoadUI(BirdVsDroneGame game)
        {
            // Plus or minus 288 on x splits the panel into two columns.
            var leftOffset = new Vector2(-288, 0);
            var rightOffset = new Vector2(+288, 0);

            // 192 steps down one row; 144 drops a value below its own label.
            var belowOffset = new Vector2(0, +192);
            var valueOffset = new Vector2(0, +144);

            var labelFont = game.NormalFont;
            var valueFont = game.HeadingFont;
            #region Summary Panel
            // The summary hangs below the title, so the title sits at the top.
            var titleLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.TopCenter,
                game.HeadingFont,
                "game over",
                Color.White,
                this)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(titleLabel);


            var yourScoreLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                labelFont,
                "your score",
                Color.White,
                titleLabel,
                offset: leftOffset + belowOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(yourScoreLabel);
            // Counts with an ExponentialOut ease over the 2 passed here, starting from the label
            // text "0". On completion the lambda writes the exact current score, so the final text
            // never keeps an interpolated float. The lambda reads YourScoreValue only when it
            // runs, by which time the property has been assigned.
            YourScoreValue = new TweenedTextLabel<float>(
                game,
                UIControl.AnchorPointEnum.Center,
                valueFont,
                "0",
                Color.White,
                yourScoreLabel,
                2,
                EasingFunctions.ExponentialOut,
                formatString: "{0:n0}",
                startDelaySeconds: 0,
                onComplete: () => { YourScoreValue.Label = string.Format("{0:n0}", YourScore.Invoke()); },
                offset: valueOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(YourScoreValue);

            var bestScoreLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                labelFont,
                "best score",
                Color.White,
                titleLabel,
                offset: rightOffset + belowOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(bestScoreLabel);
            // BestScore returns a float, and "{0:n0}" rounds it to a whole number, so 1234.6 shows
            // as "1,235" under a culture that uses commas.
            BestScoreValue = new TweenedTextLabel<float>(
                game,
                UIControl.AnchorPointEnum.Center,
                valueFont,
                "0",
                Color.White,
                bestScoreLabel,
                2,
                EasingFunctions.ExponentialOut,
                formatString: "{0:n0}",
                startDelaySeconds: 0,
                onComplete: () => { BestScoreValue.Label = string.Format("{0:n0}", BestScore.Invoke()); },
                offset: valueOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(BestScoreValue);

            // The value under this label is CoinsEarntInGame plus BonusesEarnt, as set in Refresh
            // and in CoinsEarntValue_TweenedFinished.
            var starsEarntLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                labelFont,
                "stars earnt",
                Color.White,
                YourScoreValue,
                offset: belowOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(starsEarntLabel);
            // Uses a shorter linear count of 0.75 and a named completion handler, because besides
            // fixing the final text the handler may show the bonus popup.
            CoinsEarntValue = new TweenedTextLabel<float>(
                game,
                UIControl.AnchorPointEnum.Center,
                valueFont,
                "0",
                Color.White,
                starsEarntLabel,
                0.75f,
                EasingFunctions.Linear,
                formatString: "{0:n0}",
                startDelaySeconds: 0,
                onComplete: CoinsEarntValue_TweenedFinished,
                offset: valueOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.75f, 0.25f, 1f)
            };
            this.Children.Add(CoinsEarntValue);
            
            // Parented to BestScoreValue, so XP appears in the right column under best score.
            XPLabel = new TextLabel(
               game,
               UIControl.AnchorPointEnum.Center,
               labelFont,
               "xp",
               Color.White,
               BestScoreValue,
               offset: belowOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(XPLabel);
            // Counts linearly over 1.3. The completion lambda then writes XPAfter exactly.
            XPValue = new TweenedTextLabel<float>(
               game,
               UIControl.AnchorPointEnum.Center,
               valueFont,
               "0",
               Color.White,
               XPLabel,
               1.3f,
               EasingFunctions.Linear,
               formatString: "{0:n0}",
               startDelaySeconds: 0,
               onComplete: () => { XPValue.Label = string.Format("{0:n0}", XPAfter.Invoke()); },
               offset: valueOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(XPValue);

            var rankLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                labelFont,
                "rank",
                Color.White,
                XPValue,
                offset: leftOffset + belowOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(rankLabel);
            // The initial rank text is replaced by RankAfter in every Refresh.
            RankValue = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                valueFont,
                "flight lieutenant",
                Color.White,
                rankLabel,
                offset: valueOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(RankValue);

            NextLevelLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                labelFont,
                "next level up",
                Color.White,
                RankValue,
                offset: belowOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(NextLevelLabel);
            // The initial text is replaced in Refresh with the NextLevelUpAfter figure and an "XP"
            // suffix. Draw can make this label and its heading transparent.
            NextLevelValue = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center,
                valueFont,
                "5,000 xp",
                Color.White,
                NextLevelLabel,
                offset: valueOffset)
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.25f, 0.25f, 1f)
            };
            this.Children.Add(NextLevelValue);
#endregion
            // free button
            FreeCoinsButton = new Button(
                game, UIControl.AnchorPointEnum.Center,
                game.Content.Load<Texture2D>("Buttons/score_border"), NextLevelValue,
                offset: belowOffset + new Vector2(0, 207)
                )
            {
                DrawingScaleTween = this.CreateDefaultElasticInTween(0.75f, 0.5f, 1f)
            };
            Children.Add(FreeCoinsButton);
            // Both texts are added to the button's own Children rather than the screen's, and they
            // share the button's tween object, so they scale together with it.
            var freeCurrencyLabel = new TextLabel(
                game,
                UIControl.AnchorPointEnum.BottomCenter, labelFont,
                "free stars",
                Color.White,
                FreeCoinsButton,
                offset: new Vector2(0, +8))
            {
                DrawingScaleTween = FreeCoinsButton.DrawingScaleTween
            };
            var freeCurrencyValue = new TextLabel(
                game,
                UIControl.AnchorPointEnum.Center, labelFont,
                "watch video",
                Color.Yellow,
                FreeCoinsButton,
                offset: new Vector2(0, -8))
            {
                DrawingScaleTween = FreeCoinsButton.DrawingScaleTween
            };
            FreeCoinsButton.Children.Add(freeCurrencyLabel);
            FreeCoinsButton.Children.Add(freeCurrencyValue);

            // buttons
            BackButton = new Button(game, UIControl.AnchorPointEnum.Center,
                base.PhysicsGame.Content.Load<Texture2D>("Buttons/back"),
                this,
                offset: new Vector2(-192, -32))
            {
            };
            Children.Add(BackButton);
            PlayAgainButton = new Button(game, UIControl.AnchorPointEnum.Center,
                base.PhysicsGame.Content.Load<Texture2D>("Buttons/play"),
                this,
                offset: new Vector2(192, -32))
            {
            };
            Children.Add(PlayAgainButton);
        }

        /// <summary>
        /// Bonus popups from CoinsEarntValue_TweenedFinished appear 512 below the screen anchor in
        /// the subheading font.
        /// </summary>
        public override Vector2 PopupMessageOffset { get { return new Vector2(0, 512); } }
        public override SpriteFont PopupMessageFont { get { return Game.SubheadingFont; } }
        public override string UnderlayAssetName { get { return Constants.MENU_UNDERLAY_ASSET_NAME; } }

        public override bool IsHidden
        {
            get
            {
                return base.IsHidden;
            }
            set
            {
                // IsHidden is read before base.IsHidden changes, so Refresh runs only on a
                // hidden-to-shown transition. Hiding the screen, or setting false while it is
                // already shown, skips it.
                if (!value && this.IsHidden)
                {
                    // coming from hidden to displaying
                    Refresh(false);
                }
                base.IsHidden = value;
            }
        }


        /// <summary>
        /// Calls NextLevelUpAfter, RankAfter, CoinsEarntInGame, BonusesEarnt, BestScore, YourScore
        /// and XPAfter once each and pushes their results into the labels. The tweened labels
        /// receive targets, while the plain labels get their text directly.
        /// </summary>
        public void Refresh(bool animateXPChange = false)
        {
            NextLevelValue.Label = string.Format("{0:n0} XP", NextLevelUpAfter.Invoke());
            // A string argument has no numeric format, so "{0:n0}" passes RankAfter's text through
            // unchanged.
            RankValue.Label = string.Format("{0:n0}", RankAfter.Invoke());

            // The stars total includes bonuses; for example, 40 collected plus a bonus of 10 gives
            // a target of 50.
            CoinsEarntValue.TargetLabelValue = CoinsEarntInGame.Invoke() + BonusesEarnt.Invoke();
            BestScoreValue.TargetLabelValue = BestScore.Invoke();
            YourScoreValue.TargetLabelValue = YourScore.Invoke();

            XPValue.TargetLabelValue = XPAfter.Invoke();

            // Repeats the Update check, so the button is already correct when the screen is first
            // shown.
            FreeCoinsButton.IsHidden = !FreeCoinsAvailable();
        }

        /// <summary>
        /// Returns false when rewarded video is disabled, or when the loading state is anything
        /// other than Loaded, including while a load is in progress.
        /// </summary>
        private bool FreeCoinsAvailable()
        {
            if (_game.AdsProvider.RewardedVideoAdsDisabled || _game.AdsProvider.IsRewardedVideoAdLoading != AdLoadingStateOptions.Loaded)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Rechecked every frame because the ad loading state can change while the screen is
        /// visible.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            FreeCoinsButton.IsHidden = !FreeCoinsAvailable();

            
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch s)
        {
            // toggle the visibility of the next level labels
            float alpha = NextLevelUpAfter.Invoke() == int.MaxValue ? 0 : 255;
            NextLevelValue.DrawingAlpha = alpha;
            NextLevelLabel.DrawingAlpha = alpha;

            base.Draw(s);
        }

        public override Button PlayAgainButton { get; set; }
        public override Button BackButton { get; set; }
        public UIControl FreeCoinsButton { get; private set; }

        public TextLabel NextLevelLabel { get; private set; }
        public TextLabel NextLevelValue { get; private set; }

        public TextLabel RankValue { get; private set; }

        public TweenedTextLabel<float> CoinsEarntValue { get; private set; }
        public TweenedTextLabel<float> XPValue { get; private set; }
        public TweenedTextLabel<float> BestScoreValue { get; private set; }
        public TweenedTextLabel<float> YourScoreValue { get; private set; }

        public Func<int> NextLevelUpAfter { get; }
        /// <summary>
        /// Unlike the other delegates, BonusesEarnt has a public setter. Refresh and the completion
        /// handler call whichever delegate is stored when they run.
        /// </summary>
        public Func<int> BonusesEarnt { get; set; }
        public Func<int> YourScore { get; }
        public Func<float> BestScore { get; }
        public Func<int> CoinsEarntInGame { get; }
        public Func<int> XPBefore { get; }
        public Func<int> XPAfter { get; }
        public Func<string> RankBefore { get; }
        public Func<string> RankAfter { get; }
        public Func<int> NextLevelUpBefore { get; }

        public Button BuyGameButton {
            get; private set; }
        public TextLabel XPLabel { get; private set; }

        /// <summary>
        /// Calls both delegates again so the final stars text is exact rather than the last
        /// interpolated value. The popup depends on Game.LastBonus, not on BonusesEarnt; a
        /// LastBonus of 15 shows "You received 15 stars!" with a duration argument of 2500, while
        /// zero or less shows nothing.
        /// </summary>
        void CoinsEarntValue_TweenedFinished()
        {
            var bonus = BonusesEarnt.Invoke();

            var coinsEarntInGame = CoinsEarntInGame.Invoke();

            CoinsEarntValue.Label = string.Format("{0:n0}", coinsEarntInGame + bonus);

            if (base.Game.LastBonus > 0)
            {
                AnimatePopupMessage(string.Format("You received {0} stars!", base.Game.LastBonus), 2500, Color.White);
            }
        }
    }
}
