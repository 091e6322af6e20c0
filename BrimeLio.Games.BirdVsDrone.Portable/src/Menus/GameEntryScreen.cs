/*
 * Builds the game's title menu on a shared entry-screen base. It lays out four stacked text lines
 * and a rank panel, and it supplies the button asset names and offsets that the base asks for.
 * Showing the screen replays two intro tweens that Draw applies: three title lines drop in with a
 * bounce while the third line fades in. Update pulses the premium button in a loop once enough
 * games have been played. Refresh calls UpdatePurchaseStatus so the edition line, the premium
 * button and the shifted button offsets follow the saved purchase flag. Buttons and tweens are
 * created lazily on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using MonoGame.Extended.Tweening;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.UI;
using BrimeLio.Games.BirdVsDrone.Extensions;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class GameEntryScreen : BaseEntryScreen<BirdVsDroneGame>
    {
        #region fields

        private Button _purchaseButton;
        private Button _statisticsButton;

        private AnimatedProperty<Vector2> _bouncingInVector;
        private AnimatedProperty<float> _alphaBlender;
        private AnimatedProperty<float> _purchaseButtonScale;
        private AnimatedProperty<Angle> _purchaseButtonDelay;

        #endregion fields

        #region methods

        /// <summary>
        /// The title lines, the edition line below them and the player's rank panel.
        /// </summary>
        public GameEntryScreen(BirdVsDroneGame game, Func<int> getXP) : base(game, AnchorPointEnum.TopCenter, null)
        {
            // Offsets 64, 288, 416 and 608 stack the lines down from the top centre. The edition
            // line starts as shareware, and UpdatePurchaseStatus may rewrite it.
            Line1Text = new TextLabel(game, AnchorPointEnum.TopCenter, game.SuperTitleFont, "bird", Color.White, this, offset: new Vector2(0, 64));
            Line2Text = new TextLabel(game, AnchorPointEnum.TopCenter, game.TitleFont, "vs", Color.White, this, offset: new Vector2(0, 288));
            Line3Text = new TextLabel(game, AnchorPointEnum.TopCenter, game.TitleFontDrone, "drone", Color.White, this, offset: new Vector2(0, 416));
            Line4Text = new TextLabel(game, AnchorPointEnum.TopCenter, game.SubheadingFont, "shareware edition", Color.Yellow, this, offset: new Vector2(0, 608));
            // The rank panel sits 32 in from the left edge and 256 above centre, and it is handed
            // getXP so it can ask for the player's XP itself.
            RankPanel = new PlayerRankPanel(game, AnchorPointEnum.LeftCenter, this, getXP, offset: new Vector2(32, -256));
            Children.Add(Line1Text);
            Children.Add(Line2Text);
            Children.Add(Line3Text);
            Children.Add(Line4Text);
            Children.Add(RankPanel);
            // Only the two intro tweens are registered, as lambdas that go through the lazy
            // getters. The purchase-button tweens are advanced directly in Update instead.
            AnimatedProperties.Add(() => BouncingInVector);
            AnimatedProperties.Add(() => AlphaBlender);
        }

        public override void Update(GameTime gameTime)
        {
            // Both purchase tweens are advanced by the frame's elapsed seconds before their
            // playing state is read.
            PurchaseButtonScale.Update(gameTime.ElapsedGameTime.TotalSeconds);
            PurchaseButtonDelay.Update(gameTime.ElapsedGameTime.TotalSeconds);

            var scaleActive = PurchaseButtonScale.IsPlaying;
            var delayActive = PurchaseButtonDelay.IsPlaying;

            // When both are idle and more than ten games have been played, a cycle starts. The
            // scale rises from 1 to 1.1 over 0.5 s, and its completion resets it and starts the
            // 0.75 s delay. The delay's completion resets that too, leaving both idle so the next
            // frame starts a new cycle. With ten or fewer games played nothing starts.
            if (!scaleActive && !delayActive)
            {
                if (Game.GameData.GamesPlayed > 10)
                {
                    PurchaseButtonScale.Play(() =>
                    {
                        PurchaseButtonScale.Reset();
                        PurchaseButtonDelay.Play(() =>
                        {
                            PurchaseButtonDelay.Reset();
                        });
                    });
                }
            }

            // The scale is written every frame, so the button sits at 1 during the delay and
            // whenever no pulse runs. Reading PurchaseButton here also creates it on first use.
            if (PurchaseButtonScale.IsPlaying)
                PurchaseButton.DrawingScale = PurchaseButtonScale.TweenedValue;
            else
                PurchaseButton.DrawingScale = 1f;

            base.Update(gameTime);
        }

        #endregion methods

        public TextLabel Line1Text { get; private set; }
        public TextLabel Line2Text { get; private set; }
        public TextLabel Line3Text { get; private set; }
        public TextLabel Line4Text { get; private set; }
        public override string UnderlayAssetName
        {
            get { return Constants.MENU_UNDERLAY_ASSET_NAME; }
        }

        public override string HighScoresButtonAssetName
        {
            get { return "Buttons/hiscore"; }
        }
        public override string QuickPlayButtonAssetName
        {
            get { return "Buttons/play_big"; }
        }
        public override Vector2 HighScoresButtonOffset
        {
            get
            {
                // When purchased, the button moves 128 right of the base offset; for example, a
                // base of (-128, 0) becomes (0, 0).
                if (Game.GameData.IsPurchased)
                    return base.HighScoresButtonOffset + new Vector2(128, 0);
                return base.HighScoresButtonOffset;
            }
        }
        public override Vector2 SettingsButtonOffset
        {
            get
            {
                if (Game.GameData.IsPurchased)
                    return base.SettingsButtonOffset + new Vector2(128, 0);
                return base.SettingsButtonOffset;
            }
        }

        public override string SettingsButtonAssetName
        {
            get { return "Buttons/settings"; }
        }

        public override string PurchaseButtonAssetName
        {
            get { return "Buttons/premium"; }
        }

        public PlayerRankPanel RankPanel { get; private set; }

        /// <summary>
        /// This offset from the panel's bottom centre is read only when the statistics button is
        /// built, so a later change does not move an existing button.
        /// </summary>
        public virtual Vector2 StatisticsButtonOffset { get { return new Vector2(256, -48); } }

        /// <summary>
        /// Opens the statistics screen; created and added to the panel on first access.
        /// </summary>
        public Button StatisticsButton
        {
            get
            {
                if (_statisticsButton == null)
                {
                    _statisticsButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter,
                        PhysicsGame.Content.Load<Texture2D>("Buttons/stats"),
                        Panel,
                        margin: new Vector2(0, 0),
                        offset: StatisticsButtonOffset);
                    Panel.Children.Add(_statisticsButton);
                }
                return _statisticsButton;
            }
        }

        public override Button PurchaseButton
        {
            get
            {
                if (_purchaseButton == null)
                {
                    // The premium texture is wrapped in a StaticTextureAnimation. The null check
                    // means the button is added to the panel only once here, though
                    // UpdatePurchaseStatus may later remove it or add it back.
                    var ta = new StaticTextureAnimation(Game.Content.Load<Texture2D>(PurchaseButtonAssetName));

                    _purchaseButton = new Button(
                        game: PhysicsGame,
                        anchor: UIControl.AnchorPointEnum.Center,
                        texture: ta,
                        parent: Panel,
                        offset: PurchaseButtonOffset,
                        margin: new Vector2(0, 0));

                    Panel.Children.Add(_purchaseButton);
                }

                return _purchaseButton;
            }
        }

        public void UpdatePurchaseStatus()
        {
            // The Contains checks make repeated calls harmless in either state, so the button is
            // never added or removed twice.
            if (Game.GameData.IsPurchased)
            {
                Line4Text.Label = "premium edition";
                if (Panel.Children.Contains(PurchaseButton))
                    Panel.Children.Remove(PurchaseButton);
            }
            else
            {
                Line4Text.Label = "shareware edition";


                if (!Panel.Children.Contains(PurchaseButton))
                {
                    Panel.Children.Add(PurchaseButton);
                    // A re-added button is also set visible.
                    PurchaseButton.IsHidden = false;
                }
            }

            // Both offsets depend on the purchase flag, so they are reassigned after every status
            // update.
            SettingsButton.Offset = SettingsButtonOffset;
            HighScoresButton.Offset = HighScoresButtonOffset;
        }

        public override SpriteFont PopupMessageFont
        {
            get { return Game.SubheadingFont; }
        }

        public override Vector2 PopupMessageOffset
        {
            get
            {
                return new Vector2(0, 640f);
            }
        }

        public override string ExitButtonAssetName
        {
            get { return "Buttons/no"; }
        }

        public override void Draw(SpriteBatch s)
        {
            if (BouncingInVector.IsPlaying)
            {
                Line1Text.DrawingOffset = BouncingInVector.TweenedValue;
                Line2Text.DrawingOffset = BouncingInVector.TweenedValue * 0.5f;
                Line4Text.DrawingOffset = BouncingInVector.TweenedValue * 1.5f;
            }

            // The drone line is not moved. Its alpha eases from 0 to 1 over 1.5 s, slowly at first
            // because of the exponential-in curve. Values are written only while a tween plays.
            if (AlphaBlender.IsPlaying)
            {
                Line3Text.DrawingAlpha = AlphaBlender.TweenedValue;
            }

            base.Draw(s);
        }

        protected override void Refresh()
        {
            // The rank panel is refreshed before the base refresh, so the base sees current rank
            // data. The edition line and the premium button follow the saved purchase.
            RankPanel.Refresh();
            UpdatePurchaseStatus();
            base.Refresh();
        }

        public ITweenable<Vector2> BouncingInVector
        {
            get
            {
                if (_bouncingInVector == null)
                {
                    _bouncingInVector = new AnimatedProperty<Vector2>(
                      enterDurationSeconds: 1.25f,
                      exitDurationSeconds: 0.1f,
                      enteringTargetValue: Vector2.Zero,
                      exitingTargetValue: Vector2.Zero,
                      enteringInitialValue: new Vector2(-128, -1024),
                      exitingInitialValue: Vector2.Zero,
                      enterFunction: EasingFunctions.BounceOut,
                      exitFunction: EasingFunctions.Linear);
                }

                return _bouncingInVector;
            }
        }

        public ITweenable<float> AlphaBlender
        {
            get
            {
                if (_alphaBlender == null)
                {
                    _alphaBlender = new AnimatedProperty<float>(
                      enterDurationSeconds: 1.5f,
                      exitDurationSeconds: 0.1f,
                      enteringTargetValue: 1.0f,
                      exitingTargetValue: 0f,
                      enteringInitialValue: 0f,
                      exitingInitialValue: 1f,
                      enterFunction: EasingFunctions.ExponentialIn,
                      exitFunction: EasingFunctions.Linear);
                }

                return _alphaBlender;
            }
        }

        public AnimatedProperty<float> PurchaseButtonScale
        {
            get
            {
                if (_purchaseButtonScale == null)
                {
                    _purchaseButtonScale = new AnimatedProperty<float>(
                      enterDurationSeconds: 0.5f,
                      exitDurationSeconds: 0.1f,
                      enteringTargetValue: 1.1f,
                      exitingTargetValue: 0f,
                      enteringInitialValue: 1f,
                      exitingInitialValue: 1f,
                      enterFunction: EasingFunctions.BounceIn,
                      exitFunction: EasingFunctions.Linear);
                }

                return _purchaseButtonScale;
            }
        }

        /// <summary>
        /// This angle tween has no visual use. It serves only as a pause between
        /// purchase-button pulses, its duration set by the 0 to 2π tween.
        /// </summary>
        public AnimatedProperty<Angle> PurchaseButtonDelay
        {
            get
            {
                if (_purchaseButtonDelay == null)
                {
                    _purchaseButtonDelay = new AnimatedProperty<Angle>(
                      enterDurationSeconds: 0.75f,
                      exitDurationSeconds: 0.1f,
                      enteringTargetValue: new Angle(MathHelper.TwoPi, AngleType.Radian),
                      exitingTargetValue: new Angle(),
                      enteringInitialValue: new Angle(),
                      exitingInitialValue: new Angle(),
                      enterFunction: EasingFunctions.ExponentialIn,
                      exitFunction: EasingFunctions.Linear);
                }

                return _purchaseButtonDelay;
            }
        }

        public override bool IsHidden
        {
            get
            {
                return base.IsHidden;
            }
            set
            {
                // Making the screen visible restarts both intro tweens, with no completion
                // callback, before the base setter runs. Hiding the screen leaves them as they
                // are.
                if (value == false)
                {
                    BouncingInVector.Play(null);
                    AlphaBlender.Play(null);
                }

                base.IsHidden = value;
            }
        }
    }
}
