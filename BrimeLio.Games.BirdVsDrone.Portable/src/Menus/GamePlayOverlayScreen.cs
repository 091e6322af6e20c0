/*
 * Runs the in-play HUD for the bird game: coin tally, current and best score, a play tip, left,
 * right and special-ability touch buttons, a pause button, an ability icon, an on-screen ability
 * button and an FPS label. Most controls are built together by Init the first time any lazy getter
 * finds its field null, and the constructor's own getter calls force that to happen at
 * construction. The score delegates are called only inside Init, to seed the labels; later values
 * arrive through the text setters. Showing the screen swaps the ability icon to match the player's
 * bird, and every Draw recomputes which touch buttons are hidden and each child's alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Tweening;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class GamePlayOverlayScreen : BaseGameplayOverlayScreen<BirdVsDroneGame>
    {
        /// <summary>
        /// Read only in Init, to give the current score label its starting text.
        /// </summary>
        private Func<int> _getCurrentScore;
        private Func<int> _getCurrentHighScore;

        private Button _coinBorder;
        private Button _leftButton;
        private Button _rightButton;
        private Button _specialAbilityButton;

        private TextLabel _coinTallyLabel;
        private TextLabel _currentScoreLabel;
        private TextLabel _currentHighScoreLabel;
        private TextLabel _bestScoreTextLabel;
        private Button _scoreBorder;
        private TextLabel _playTip;

        /// <summary>
        /// Replaced on each new tip message and advanced in Update; null until the first tip is
        /// shown.
        /// </summary>
        private PropertyTween<float> _playTipScaleTween;
        /// <summary>
        /// Bird whose ability icon is currently a child, so showing the screen again with the same
        /// bird leaves the icon in place.
        /// </summary>
        private BirdCharacter _currentBird;
        private Button _onScreenAbilityButton;

        public float AdditionalScoreYOffset { get; }
        public float AdditionalTopButtonYOffset { get; }

        public GamePlayOverlayScreen(BirdVsDroneGame game, Func<int> getCurrentScore, Func<int> getCurrentHighScore) :
            base(game, AnchorPointEnum.TopRight, null, null, new Vector2(0, 0), new Vector2(0, 0), null)
        {
            _getCurrentScore = getCurrentScore;
            _getCurrentHighScore = getCurrentHighScore;

            // On iOS devices whose model string starts with "iPhone X", ignoring case, this is 96,
            // otherwise 0; a null model counts as empty and gives 0. It must be assigned before
            // any lazy getter runs, because Init reads it.
            AdditionalScoreYOffset =
                Game.Platform == BrimeLio.Games.BaseClasses.Portable.SupportedPlatform.Ios
                && (Game.DeviceInfo.Model ?? String.Empty).StartsWith("iPhone X", StringComparison.OrdinalIgnoreCase) ?
                96 :
                0;

            // Same device test, but 16 is added to the coin border and the pause button. For
            // example, a base pause offset of (x, 10) becomes (x, 26).
            AdditionalTopButtonYOffset = 
                Game.Platform == BrimeLio.Games.BaseClasses.Portable.SupportedPlatform.Ios
                && (Game.DeviceInfo.Model ?? String.Empty).StartsWith("iPhone X", StringComparison.OrdinalIgnoreCase) ?
                16 :
                0;

            PauseButton.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            // Reading CoinTallyLabel finds its field null and runs Init, so every Init-built
            // control exists from here on.
            CoinTallyLabel.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            CoinBorder.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            CurrentScoreLabel.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            CurrentHighScoreLabel.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            BestScoreTextLabel.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            ScoreBorder.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1);

            // The getter builds this button visible and adds it as a child; it is then hidden
            // until other code shows it.
            OnScreenAbilityButton.IsHidden = true;

            // The FPS label is built and added directly, outside Init, at bottom-left with a
            // 32-pixel margin, lifted 64 pixels, in red.
            Fps = new TextLabel(game, AnchorPointEnum.BottomLeft, game.NormalFont, string.Empty, Color.Red, parent: this, 
                margin:new Vector2(32, 32), 
                offset: new Vector2(0, -64));

            Children.Add(Fps);
        }




        public override SpriteFont PopupMessageFont => Game.HeadingFont;

        /// <summary>
        /// Like the other lazy getters, this never returns null after Init, because Init assigns
        /// every backing field it guards.
        /// </summary>
        public Button CoinBorder
        {
            get
            {
                if (_coinBorder == null)
                {
                    Init();
                }
                return _coinBorder;
            }
        }

        public override Button LeftButton
        {
            get
            {
                if (_leftButton == null)
                {
                    Init();
                }
                return _leftButton;
            }
        }

        public override Button RightButton
        {
            get
            {
                if (_rightButton == null)
                {
                    Init();
                }
                return _rightButton;
            }
        }

        public override Button SpecialAbilityButton
        {
            get
            {
                if (_specialAbilityButton == null)
                {
                    Init();
                }
                return _specialAbilityButton;
            }
        }


        public TextLabel Fps { get; set; }


        /// <summary>
        /// The setter only replaces the field; it does not add the new label to Children or remove
        /// the old one.
        /// </summary>
        public TextLabel PlayTip
        {
            get
            {
                if (_playTip == null)
                {
                    Init();
                }
                return _playTip;
            }
            set
            {
                _playTip = value;
            }
        }

        public TextLabel CoinTallyLabel
        {
            get
            {
                if (_coinTallyLabel == null)
                {
                    Init();
                }
                return _coinTallyLabel;
            }
            set
            {
                _coinTallyLabel = value;
            }
        }

        public Button ScoreBorder
        {
            get
            {
                if (_scoreBorder == null)
                {
                    Init();
                }
                return _scoreBorder;
            }
            set
            {
                _scoreBorder = value;
            }
        }

        public TextLabel CurrentScoreLabel
        {
            get
            {
                if (_currentScoreLabel == null)
                {
                    Init();
                }
                return _currentScoreLabel;
            }
            set
            {
                _currentScoreLabel = value;
            }
        }

        public TextLabel CurrentHighScoreLabel
        {
            get
            {
                if (_currentHighScoreLabel == null)
                {
                    Init();
                }
                return _currentHighScoreLabel;
            }
            set
            {
                _currentHighScoreLabel = value;
            }
        }

        public TextLabel BestScoreTextLabel
        {
            get
            {
                if (_bestScoreTextLabel == null)
                {
                    Init();
                }
                return _bestScoreTextLabel;
            }
            set
            {
                _bestScoreTextLabel = value;
            }
        }




        public override bool ShowUnderlay => false;

        public override string UnderlayAssetName => Constants.MENU_UNDERLAY_ASSET_NAME;

        public override string PauseButtonAssetName => "Buttons/pause";


        /// <summary>
        /// Keeps the base offset's X and adds the iPhone-X top shift to Y.
        /// </summary>
        public override Vector2 PauseButtonOffset
        {
            get
            {
                var baseOffset = base.PauseButtonOffset;
                return new Vector2(baseOffset.X, baseOffset.Y + AdditionalTopButtonYOffset);
            }
        }


        /// <summary>
        /// Both accessors go through the lazy CoinTallyLabel getter, so the label is built first if
        /// it is missing.
        /// </summary>
        public override string CurrentCoinTally
        {
            get
            {
                if (CoinTallyLabel == null)
                {
                    Init();
                }
                return CoinTallyLabel.Label;
            }
            set
            {
                if (CoinTallyLabel == null)
                {
                    Init();
                }
                CoinTallyLabel.Label = value;
            }
        }


        /// <summary>
        /// Reading CurrentScoreLabel runs Init if needed, and Init builds the high score label
        /// alongside it, so the label below is not null.
        /// </summary>
        public override string CurrentHighScoreText
        {
            get
            {
                if (CurrentScoreLabel == null)
                {
                    Init();
                }
                return CurrentHighScoreLabel.Label;
            }
            set
            {
                if (CurrentScoreLabel == null)
                {
                    Init();
                }
                CurrentHighScoreLabel.Label = value;
            }
        }

        public override string CurrentScoreText
        {
            get
            {
                if (CurrentScoreLabel == null)
                {
                    Init();
                }
                return CurrentScoreLabel.Label;
            }
            set
            {
                if (CurrentScoreLabel == null)
                {
                    Init();
                }
                CurrentScoreLabel.Label = value;
            }
        }


        /// <summary>
        /// Builds every overlay control at once; the lazy getters call it when their backing field
        /// is null. The whole body is skipped once _specialAbilityButton exists, so a second call never adds
        /// duplicate children.
        /// </summary>
        private void Init()
        {
            if (_specialAbilityButton == null)
            {
                var x = TopLeftMargin.X;
                var y = TopLeftMargin.Y;
                var by = BottomRightMargin.Y;

                var bannerOffset = new Vector2(0, BannerAdWorldPixelHeight);

                _coinBorder = new Button(PhysicsGame, AnchorPointEnum.TopLeft, Game.Content.Load<Texture2D>("Buttons/coin_border"),
                    parent: this,
                    margin: new Vector2(x, y + AdditionalTopButtonYOffset) + bannerOffset);

                // Re-entry into Init cannot happen here, even though the guard field is only set
                // further down, because this getter and the next two find their own fields already
                // assigned.
                Children.Add(CoinBorder);

                // The left and right buttons sit 180 pixels either side of bottom centre and are
                // marked CanHold; they are hidden in Draw unless arcade-style touch control is
                // chosen.
                _leftButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, Game.Content.Load<Texture2D>("Buttons/blank_wide"),
                    parent: this,
                    margin: new Vector2(0, by),
                    offset: new Vector2(-180, 0))
                {
                    CanHold = true
                };
                Children.Add(LeftButton);

                _rightButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, Game.Content.Load<Texture2D>("Buttons/blank_wide"),
                    parent: this,
                    margin: new Vector2(0, by),
                    offset: new Vector2(180, 0))
                {
                    CanHold = true
                };
                Children.Add(RightButton);

                // The special-ability button is centred and raised 180 pixels; its assignment
                // makes the guard at the top of Init true for later calls.
                _specialAbilityButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, Game.Content.Load<Texture2D>("Buttons/blank"),
                    parent: this,
                    margin: new Vector2(0, by),
                    offset: new Vector2(0, -180));

                Children.Add(SpecialAbilityButton);


                // Its parent is the coin border, so it is anchored at the border's centre rather
                // than the screen's.
                CoinTallyLabel = new TextLabel(PhysicsGame, AnchorPointEnum.Center, Game.SubheadingFont, string.Empty, Color.White,
                    parent: _coinBorder,
                    margin: Vector2.Zero);
                Children.Add(CoinTallyLabel);

                // Score elements anchor to the top-right. They are pushed down by the banner ad
                // height and, on iPhone X models, by the extra 96 pixels.
                ScoreBorder = new Button(PhysicsGame, AnchorPointEnum.TopRight, Game.Content.Load<Texture2D>("Buttons/score_border"),
                    parent: this,
                    margin: new Vector2(0, y + AdditionalScoreYOffset) + bannerOffset);
                Children.Add(ScoreBorder);

                // The starting text comes from the score delegate, called once here.
                CurrentScoreLabel = new CurrentScoreTextLabel(PhysicsGame, AnchorPointEnum.TopRight, Game.HeadingFont, _getCurrentScore().ToString(), Color.White,
                    parent: this,
                    margin: new Vector2(0, 0) + bannerOffset,
                    offset: new Vector2(0, -16 + AdditionalScoreYOffset));
                Children.Add(CurrentScoreLabel);

                // Its margin is the current score label's margin plus 128 pixels in Y; its offset
                // shifts X by 96 and Y by the same -16 plus score shift.
                CurrentHighScoreLabel = new TextLabel(PhysicsGame, AnchorPointEnum.TopRight, Game.NormalFont, _getCurrentHighScore().ToString(), Color.White,
                    parent: this,
                    margin: CurrentScoreLabel.TopLeftMargin + new Vector2(0, 128),
                    offset: new Vector2(96, -16 + AdditionalScoreYOffset));
                Children.Add(CurrentHighScoreLabel);

                // The "Best:" caption reuses the high score label's margin and shifts X by -128,
                // keeping it level with the number.
                BestScoreTextLabel = new TextLabel(PhysicsGame, AnchorPointEnum.TopRight, Game.NormalFont, "Best:", Color.White,
                    parent: this,
                    margin: CurrentHighScoreLabel.TopLeftMargin,
                    offset: new Vector2(-128, -16 + AdditionalScoreYOffset));
                Children.Add(BestScoreTextLabel);

                // Starts empty; AnimatePlayTip fills it 128 pixels above the centre.
                PlayTip = new TextLabel(PhysicsGame, AnchorPointEnum.Center, Game.NormalFont, String.Empty, Color.White,
                    parent: this,
                    margin: Vector2.Zero,
                    offset: new Vector2(0, -128));
                Children.Add(PlayTip);
            }
        }


        /// <summary>
        /// Does nothing when the message matches the current label, so repeated calls with one tip
        /// don't restart the animation. A new message snaps the scale to 0.01, then tweens it to 1
        /// over 0.5 with a bounce-out ease. Update advances the tween.
        /// </summary>
        public void AnimatePlayTip(string message)
        {
            if (PlayTip.Label != message)
            {
                PlayTip.Label = message;

                PlayTip.DrawingScale = 0.01f;

                // Any earlier tween is dropped, and only this one is updated from now on.
                _playTipScaleTween = new PropertyTween<float>(() => PlayTip.DrawingScale, scale => PlayTip.DrawingScale = scale, 1, 0.5f, EasingFunctions.BounceOut);
                _playTipScaleTween.Play();
            }
        }

        public Button AbilityIconButton { get; private set; }

        /// <summary>
        /// Only showing the screen (value false) rechecks the bird; hiding just passes through to
        /// the base.
        /// </summary>
        public override bool IsHidden
        {
            get { return base.IsHidden; }
            set
            {
                if (!value)
                {
                    //check character type and remove previous ability icon if one is there
                    var newBird = Game.PlayerShip.Character as BirdCharacter;
                    if (_currentBird != newBird)
                    {
                        // On the first show there is no earlier bird, so there is no icon to
                        // remove.
                        if (_currentBird != null)
                        {
                            Children.Remove(AbilityIconButton);
                        }

                        _currentBird = newBird;
                        // The texture name comes from the bird itself. The icon sits at bottom
                        // centre, raised 64 pixels.
                        AbilityIconButton = new Button(Game, AnchorPointEnum.BottomCenter, Game.Content.Load<Texture2D>(_currentBird.AbilityIconTexture), parent: this, offset: new Vector2(0, -64));
                        AbilityIconButton.IsHidden = false;

                        Children.Add(AbilityIconButton);
                    }
                }
                base.IsHidden = value;
            }
        }

        /// <summary>
        /// Built on first access, not by Init, with a 16 by 32 margin at bottom centre; the
        /// constructor's first read creates it.
        /// </summary>
        public override Button OnScreenAbilityButton
        {
            get
            {
                if (_onScreenAbilityButton == null)
                {
                    _onScreenAbilityButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, 
                        Game.Content.Load<Texture2D>("Buttons/fire_button"),
                        parent: this,
                        margin: new Vector2(16, 32), 
                        offset: new Vector2(0,0));

                    _onScreenAbilityButton.IsHidden = false;
                    Children.Add(_onScreenAbilityButton);
                }
                return _onScreenAbilityButton;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Null-conditional, because no tween exists until AnimatePlayTip first changes the
            // tip.
            _playTipScaleTween?.Update(gameTime);
        }


        public override void Draw(SpriteBatch s)
        {
            // The arrow and ability buttons are hidden whenever the mode is not the arcade style.
            bool hideTouchButtons = Game.Player.TouchControlMethodChosen != BaseClasses.Portable.GamePlayer.TouchControlMethod.ArcadeStyle;

            // These getters run Init if needed, so the buttons always exist here.
            LeftButton.IsHidden = hideTouchButtons;
            RightButton.IsHidden = hideTouchButtons;
            SpecialAbilityButton.IsHidden = hideTouchButtons;

            // The HideGameplayOverlayScreen setting makes everything transparent except the
            // exceptions below. The children remain in place.
            float alpha = (Game.GameData.HideGameplayOverlayScreen ? 0f : 255f);

            // Iterates a copy, because the lazy OnScreenAbilityButton getter in the comparison can
            // add a child while the loop runs.
            foreach (var child in Children.ToArray())
            {
                // The fire and ability icon buttons follow ShowFireButton alone: 255 when it is
                // set, 0 otherwise, whatever the hide setting.
                if (child == OnScreenAbilityButton || child == AbilityIconButton)
                {
                    if (Game.GameData.ShowFireButton)
                    {
                        child.DrawingAlpha = 255;
                    }
                    else
                    {
                        child.DrawingAlpha = 0;
                    }
                }
                else if (child == PauseButton || child == PlayTip || child == PopupMessage)
                {
                    child.DrawingAlpha = 255;
                }
                else
                {
                    child.DrawingAlpha = alpha;
                }
            }

            // Alphas are set before the base draw, so each frame draws with the values just
            // computed.
            base.Draw(s);
        }

        /// <summary>
        /// Adds nothing to TextLabel; its constructor passes every argument straight to the base.
        /// It is used only for the current score label.
        /// </summary>
        private class CurrentScoreTextLabel : TextLabel
        {
            public CurrentScoreTextLabel(PhysicsGame game, AnchorPointEnum anchor, SpriteFont spriteFont, string label, Color color, UIControl parent, AnchorPointEnum? origin = default(AnchorPointEnum?), Vector2? margin = default(Vector2?), Vector2? offset = default(Vector2?)) : base(game, anchor, spriteFont, label, color, parent, origin, margin, offset)
            {
            }
        }
    }
}
