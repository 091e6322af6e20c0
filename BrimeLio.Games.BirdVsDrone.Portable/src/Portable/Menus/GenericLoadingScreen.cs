/*
 * Shows a loading screen over the menu underlay, with an animated character and play-tip labels
 * that are created lazily and then reused. The constructor builds the character image from Sunny's
 * texture animation. Each time PlayTip is set, it either creates both tip labels with an elastic
 * scale-in tween or rewrites their text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Portable.Menus
{
    /// <summary>
    /// Loading screen that shows a loading label, an animated character image and a two-line play
    /// tip. The shared base of the game's LoadingScreen.
    /// </summary>
    public class LoadingScreen<GAME> : BaseScreen<GAME> where GAME : PhysicsGame
    {
        private SpriteFont _playTipFont;
        private SpriteFont _loadingFont;
        private Tuple<string, string> _playTip;

        public LoadingScreen(GAME game, SpriteFont fontHeading, SpriteFont fontPlayTip) : base(game, UIControl.AnchorPointEnum.TopCenter, null)
        {
            _loadingFont = fontHeading;
            _playTipFont = fontPlayTip;
            // Shown wherever something is loading, such as the entry screen while the store is
            // contacted.
            LoadingScreenCharacterImage = new AnimatedImage(game, UIControl.AnchorPointEnum.Center, PlayerCharacters.Sunny.GetTextureAnimation(game.Content), this);
            // Visible from construction, so the character appears as soon as the screen is drawn.
            LoadingScreenCharacterImage.IsHidden = false;
        }

        public AnimatedImage LoadingScreenCharacterImage { get; private set; }

        public override bool ShowUnderlay
        {
            get { return true; }
        }

        private TextLabel LoadingLabel { get; set; }

        private TextLabel PlayTipLine1 { get; set; }

        private TextLabel PlayTipLine2 { get; set; }

        public string LoadingMessage { get; set; }

        public Tuple<string, string> PlayTip
        {
            get
            {
                return _playTip;
            }
            set
            {
                // The value must not be null, because Item1 is read straight after storing it.
                _playTip = value;

                // Labels are created only once a tip with a non-empty first line arrives. If an
                // earlier tip had an empty first line, nothing was created and this check is tried
                // again on the next assignment. For example, setting ("Tap to flap", "Avoid
                // drones") first creates both labels, and later tips only replace their text.
                if (PlayTipLine1 == null && !string.IsNullOrEmpty(value.Item1))
                {
                    // Line one sits 192 units below the top-centre anchor and line two at 272, so
                    // they are 80 apart.
                    PlayTipLine1 = new TextLabel(PhysicsGame, UIControl.AnchorPointEnum.TopCenter, _playTipFont, value.Item1, Color.White, this, offset: new Vector2(0, 192));
                    // Each label gets its own tween, so both lines scale in independently.
                    PlayTipLine1.DrawingScaleTween = UIControlExtensions.CreateDefaultElasticInTween(this, 0.1f, 0.75f, 1);
                    PlayTipLine1.IsHidden = false;
                    Children.Add(PlayTipLine1);
                    PlayTipLine2 = new TextLabel(PhysicsGame, UIControl.AnchorPointEnum.TopCenter, _playTipFont, value.Item2, Color.White, this, offset: new Vector2(0, 272));
                    PlayTipLine2.DrawingScaleTween = UIControlExtensions.CreateDefaultElasticInTween(this, 0.1f, 0.75f, 1);
                    PlayTipLine2.IsHidden = false;
                    Children.Add(PlayTipLine2);
                }
                else if (PlayTipLine1 != null)
                {
                    // Once created, the labels are never removed; a later tip with an empty first
                    // line only blanks the text.
                    PlayTipLine1.Label = value.Item1;
                    PlayTipLine2.Label = value.Item2;
                }
            }
        }

        /// <summary>
        /// Paired with ShowUnderlay returning true, so this screen always draws the shared menu
        /// underlay.
        /// </summary>
        public override string UnderlayAssetName
        {
            get { return Constants.MENU_UNDERLAY_ASSET_NAME; }
        }
    }
}
