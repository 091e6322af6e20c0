/*
 * Supplies the game-specific pieces of the settings menu. These are delegates that read music and
 * effects volume, the overlay, fire-button and tutorial flags from the game's data, plus the
 * fonts, textures and asset names its controls use and the settings object it edits. The getter
 * delegates are set in LoadUIContent before the base loads its controls, and set again each time
 * the screen is shown. The first showing also attaches the scale-in tweens to the heading and back
 * button, and reading Settings refreshes the stored network sign-in state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class SettingsScreen : BaseSettingsScreen<BirdVsDroneData, BirdVsDroneGame>
    {
        BirdVsDroneGame _game;

        Texture2D _increaseTexture;
        Texture2D _decreaseTexture;

        /// <summary>
        /// The object returned by Settings. It is separate from _game.GameData and holds only what
        /// the setter last stored.
        /// </summary>
        BirdVsDroneData _data;

        public SettingsScreen(BirdVsDroneGame game) : base(game, AnchorPointEnum.TopCenter, null)
        {
	        _game = game;
        }

        protected override void LoadUIContent()
        {
            // Each delegate reads _game.GameData when called, not now, so controls see values
            // changed after loading. They are assigned before the base call so they are in place
            // while it runs.
            GetMusicVolume = () => _game.GameData.MusicVolume;
            GetSfxVolume = () => _game.GameData.SfxVolume;
            GetHideInGameUI = () => _game.GameData.HideGameplayOverlayScreen;
            GetShowFireButton = () => _game.GameData.ShowFireButton;
            GetReplayTutorial = () => _game.GameData.ReplayTutorial;

            base.LoadUIContent();
        }

        public override bool IsHidden
        {
            get
            {
                return base.IsHidden;
            }
            set
            {
                // if we're about to show this screen...
                if (!value)
                {
                    // we need to set the stuff
                    GetMusicVolume = () => _game.GameData.MusicVolume;
                    GetSfxVolume = () => _game.GameData.SfxVolume;
                    GetHideInGameUI = () => _game.GameData.HideGameplayOverlayScreen;
                    GetShowFireButton = () => _game.GameData.ShowFireButton;
                    GetReplayTutorial = () => _game.GameData.ReplayTutorial;

                    // A null heading tween marks the first showing; later showings keep the
                    // existing tweens.
                    if (HeadingLabel.DrawingScaleTween == null)
                    {
                        HeadingLabel.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1f);
                        BackButton.DrawingScaleTween = this.CreateDefaultElasticInTween(0.1f, 0.25f, 1f);
                    }
                }

                base.IsHidden = value;
            }
        }

        protected override Texture2D IncreaseTexture
        {
            get
            {
                // Loaded from content on first request and cached for later reads.
                if (_increaseTexture == null)
                {
                    _increaseTexture = _game.Content.Load<Texture2D>("Buttons/increase");
                }
                return _increaseTexture;
            }
        }

        protected override Texture2D DecreaseTexture
        {
            get
            {
                if (_decreaseTexture == null)
                {
                    // Decrease reuses the increase texture object, so no separate asset is loaded.
                    _decreaseTexture = IncreaseTexture;
                }
                return _decreaseTexture;
            }
        }

        public override BirdVsDroneData Settings
        {
            get
            {
                // When data is set and the login state was known at show time, every read
                // overwrites the signed-in field from the network provider. With no data the
                // getter returns null.
                if (_data != null && this.GameNetworkLoginStateKnownOnShow)
                {
                    _data.SignedIntoGameNetwork = _game.GameNetworkProvider.GameNetworkTypeUsed;
                }

                return _data;
            }
            set
            {
                _data = value;
            }
        }

        protected override SpriteFont NormalFont => _game.NormalFont;
        protected override SpriteFont HeadingFont => _game.HeadingFont;
        public override string BackButtonAssetName => "Buttons/back";
        /// <summary>
        /// The signed-in, audio and flick-style states reuse the same yes and no button images.
        /// </summary>
        public override string SignedOutAssetName => "Buttons/no";
        public override string SignedInAssetName => "Buttons/yes";
        public override string AudioOnAssetName => "Buttons/yes";
        public override string AudioOffAssetName => "Buttons/no";
        public override string TapTargetControlAssetName => "Buttons/taptarget";
        public override string FlickStyleControlAssetName => "Buttons/yes";
        public override string ArrowControlAssetName => "Buttons/control_arrows";
        public override string UnderlayAssetName => Constants.MENU_UNDERLAY_ASSET_NAME;
    }
}
