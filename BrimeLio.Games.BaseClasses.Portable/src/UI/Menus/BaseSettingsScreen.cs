/*
 * Settings screen base that builds its controls lazily, once, the first time it is shown or when
 * HeadingLabel or BackButton is first read. The controls get their values from Func properties
 * that the owner must assign after construction, since the constructor clears them to null.
 * Showing or hiding the screen calls Refresh, which copies each delegate's current value into the
 * volume controls and yes/no toggles. Rows are laid out in two columns, with labels on the left
 * and controls on the right.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
	public abstract class BaseSettingsScreen<DATA, GAME> : BaseScreen<GAME> 
        where GAME : PhysicsGame
    {
        private    Button         _backButton;
        private 	VolumeControlButton _musicVolume;
        private 	TextLabel      _headingLabel;
        private 	TextLabel      _musicVolumeLabel;
        private SpriteEffects _increaseButtonSpriteEffects;
        private SpriteEffects _decreaseButtonSpriteEffects;


        private readonly Vector2? _increaseButtonOffset;
	    protected abstract Texture2D IncreaseTexture { get; }
        protected abstract Texture2D DecreaseTexture { get; }

	    /// <summary>
	    /// Row n sits at y = 288 + 384n. Row 2, for example, is at 288 + 768 = 1056.
	    /// </summary>
	    float firstRowVerticalOffset = 288;
		float rowVerticalSpacing = 384;
		/// <summary>
		/// Labels hang by their left centre at x −448, and controls by their right centre at x
		/// +448.
		/// </summary>
		float column1HorizontalOffset = -448;
		float column2HorizontalOffset = 448;

		string _username = string.Empty;
	    private TextLabel _sfxVolumeLabel;
	    private VolumeControlButton _sfxVolume;

        /// <summary>
        /// Only stores options and clears the delegates. No controls exist until LoadUIContent
        /// runs.
        /// </summary>
        public BaseSettingsScreen(GAME game, UIControl.AnchorPointEnum anchor, UIControl parent, Vector2? increaseButtonOffset = null, UIControl.AnchorPointEnum? origin = null, Vector2? topLeftMargin = null, Vector2? bottomRightMargin = null, Vector2? offset = null, SpriteEffects increaseButtonSpriteEffects = SpriteEffects.None, SpriteEffects decreaseButtonSpriteEffects = SpriteEffects.None) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
            _increaseButtonSpriteEffects = increaseButtonSpriteEffects;
            _decreaseButtonSpriteEffects = decreaseButtonSpriteEffects;
            _increaseButtonOffset        = increaseButtonOffset;

            // All five delegates stay null until the owner sets them. Refresh calls them directly,
            // so they must be set before the screen is shown.
            GetMusicVolume = null;
            GetSfxVolume   = null;

            GetHideInGameUI = null;
            GetShowFireButton = null;
            GetReplayTutorial = null;
        }

        protected abstract SpriteFont NormalFont { get; }
        protected abstract SpriteFont HeadingFont { get; }

        public abstract string BackButtonAssetName { get; }
        public abstract string SignedOutAssetName { get; }
        public abstract string SignedInAssetName { get; }

        public abstract string AudioOnAssetName { get; }
        public abstract string AudioOffAssetName { get; }

        public abstract string TapTargetControlAssetName { get; }
        public abstract string FlickStyleControlAssetName { get; }
        public abstract string ArrowControlAssetName { get; }

        public abstract DATA Settings { get; set; }
        /// <summary>
        /// Supplies the current music volume, read by Refresh and by the music control's lambda.
        /// </summary>
        public Func<int> GetMusicVolume { get; set; }

        public Func<int> GetSfxVolume { get; set; }

        public Func<bool> GetHideInGameUI { get; set; }

        public Func<bool> GetShowFireButton { get; set; }

        public Func<bool> GetReplayTutorial { get; set; }

        /// <summary>
        /// Guards LoadUIContent so repeated shows or property reads never add a second set of
        /// children.
        /// </summary>
        private bool _uiLoaded;
        /// <summary>
        /// Creates every control in one pass, so checking one control for null tells whether the UI
        /// exists.
        /// </summary>
        protected virtual void LoadUIContent()
        {
            if (_uiLoaded)
            {
                return;
            }
            _uiLoaded = true;


		    // Row index feeding the vertical offset formula. It is advanced after each settings
		    // row.
		    int rowNumber = 0;
            _headingLabel = new TextLabel(PhysicsGame, AnchorPointEnum.TopCenter, HeadingFont, "settings", Color.White, this);
            Children.Add(_headingLabel);

			// Row 0 at y 288.
			_musicVolumeLabel      = new TextLabel     (PhysicsGame, AnchorPointEnum.TopCenter,               NormalFont,  "music volume", Color.White,  this, UIControl
				.AnchorPointEnum
				.LeftCenter, offset: 
				new Vector2(column1HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing*rowNumber));
			
            Children.Add(_musicVolumeLabel);
		    // The lambda looks up GetMusicVolume each time it runs, so replacing the delegate
		    // later still takes effect. The control hangs from the top centre by its right centre.
		    _musicVolume = new VolumeControlButton(PhysicsGame, HeadingFont, this, AnchorPointEnum.TopCenter, AnchorPointEnum.RightCenter, () => GetMusicVolume(), IncreaseTexture, DecreaseTexture, null, new Vector2(column2HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing*rowNumber), _increaseButtonSpriteEffects, _decreaseButtonSpriteEffects);
			Children.Add(_musicVolume);


			rowNumber++;
			// Row 1 at y 672.
			_sfxVolumeLabel = new TextLabel(PhysicsGame, AnchorPointEnum.TopCenter, NormalFont, "sfx volume", Color.White, this, UIControl
				.AnchorPointEnum
				.LeftCenter, offset: new Vector2(column1HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));

			Children.Add(_sfxVolumeLabel);
			// Same layout as the music row. The lambda reads GetSfxVolume at call time.
			_sfxVolume = new VolumeControlButton(PhysicsGame, HeadingFont, this, AnchorPointEnum.TopCenter, AnchorPointEnum.RightCenter, () => GetSfxVolume(), IncreaseTexture, DecreaseTexture, null, new Vector2(column2HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber), _increaseButtonSpriteEffects, _decreaseButtonSpriteEffects);
			Children.Add(_sfxVolume);
            rowNumber++;



			// Row 2 at y 1056.
			HideOverlayLabel  = new TextLabel(PhysicsGame, AnchorPointEnum.TopCenter, NormalFont, "minimal in-game ui", Color.White, this, UIControl
				.AnchorPointEnum
				.LeftCenter, offset: new Vector2(column1HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));
			Children.Add(HideOverlayLabel);
			// Toggles start at false. Refresh then sets the real value from the matching delegate.
			HideOverlayButton = new YesNoToggleButton(false, PhysicsGame, AnchorPointEnum.TopCenter, 
				Game.Content.Load<Texture2D>("Buttons/yes"), 
				Game.Content.Load<Texture2D>("Buttons/no"), this, 
                UIControl.AnchorPointEnum.RightCenter, null, new Vector2(column2HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));
			Children.Add(HideOverlayButton);

            rowNumber++;
			// Row 3 at y 1440.
			ShowFireButtonLabel = new TextLabel(PhysicsGame, AnchorPointEnum.TopCenter, NormalFont, "on-screen fire button", Color.White, this, UIControl
				.AnchorPointEnum
				.LeftCenter, offset: new Vector2(column1HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));
			ShowFireButton = new YesNoToggleButton(false, PhysicsGame, AnchorPointEnum.TopCenter, 
				Game.Content.Load<Texture2D>("Buttons/yes"), 
				Game.Content.Load<Texture2D>("Buttons/no"), this, 
				UIControl.AnchorPointEnum.RightCenter, null, new Vector2(column2HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));

			ReplayTutorialLabel  = new TextLabel(PhysicsGame, AnchorPointEnum.TopCenter, NormalFont, "run tutorial next game", Color.White, this, UIControl
				.AnchorPointEnum
				.LeftCenter, offset: new Vector2(column1HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));
			Children.Add(ReplayTutorialLabel);
			ReplayTutorial    = new YesNoToggleButton(false, PhysicsGame, AnchorPointEnum.TopCenter, 
				Game.Content.Load<Texture2D>("Buttons/yes"), 
				Game.Content.Load<Texture2D>("Buttons/no"), this, 
				UIControl.AnchorPointEnum.RightCenter, null, new Vector2(column2HorizontalOffset, firstRowVerticalOffset + rowVerticalSpacing * rowNumber));
			Children.Add(ReplayTutorial);

			rowNumber++;
			// The back button is placed at the bottom centre outside the row grid. Its texture
			// comes from BackButtonAssetName.
			_backButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, PhysicsGame.Content.Load<Texture2D>(BackButtonAssetName), this, null, new Vector2(20, 20), Vector2.Zero);

			Children.Add(_backButton);
		}

        public override bool IsHidden
        {
            get
            {
                return base.IsHidden;
            }
            set
            {
                // On show, the UI is built first so Refresh has controls to fill before the base
                // makes the screen visible.
                if (!value)
                {
                    LoadUIContent();
                }
                // Also runs on hide. If the UI was never built, Refresh does nothing.
                Refresh();
                base.IsHidden = value;
            }
        }

        protected bool GameNetworkLoginStateKnownOnShow { get; set; }

        /// <summary>
        /// Maps the provider's network type to a display name. Any type not listed throws
        /// NotImplementedException.
        /// </summary>
        protected virtual string GetGameNetworkName()
        {
            string networkName;
            switch (this.PhysicsGame.GameNetworkProvider.GameNetworkTypeUsed)
            {
                case GameNetworkType.AppleGameCenter:
                    networkName = "Apple Game Center";
                    break;
                case GameNetworkType.Facebook:
                    networkName = "Facebook";
                    break;
                case GameNetworkType.GooglePlayGames:
                    networkName = "Google Play Games";
                    break;
                case GameNetworkType.None:
                    networkName = "None";
                    break;
                default:
                    throw new NotImplementedException();
            }
            return networkName;
        }

        public virtual void Refresh()
		{
			// A null SFX control means LoadUIContent hasn't run. All controls are created
			// together, so this one check covers the rest.
			if (SfxVolumeControl != null)
			{
				// Each call invokes its delegate, so a delegate left null throws here.
				SfxVolumeControl.Volume = GetSfxVolume();
				MusicVolumeControl.Volume = GetMusicVolume();
				ShowFireButton.Value = GetShowFireButton();
				ReplayTutorial.Value = GetReplayTutorial();
				HideOverlayButton.Value = GetHideInGameUI();
			}
		}

		protected TextLabel HeadingLabel
        {
            get
            {
                // Reading the heading builds the whole UI if needed.
                if (_headingLabel == null)
                {
                    LoadUIContent();
                }
                return _headingLabel;
            }
        }

	    public VolumeControlButton MusicVolumeControl
        {
            // Unlike HeadingLabel and BackButton, this doesn't build the UI and returns null until
            // LoadUIContent has run.
            get { return _musicVolume; }
        }

        public VolumeControlButton SfxVolumeControl
        {
            get { return _sfxVolume; }
        }

	    public Button BackButton
        {
            get
            {
                // Builds the UI on first read, so the back button exists even before the screen is
                // shown.
                if (_backButton == null)
                {
                    LoadUIContent();
                }
                return _backButton;
            }
        }

        private TextLabel HideOverlayLabel { get; set; }

        public YesNoToggleButton HideOverlayButton { get; private set; }

        private TextLabel ShowFireButtonLabel { get; set; }
        public YesNoToggleButton ShowFireButton { get; private set; }

        private TextLabel ReplayTutorialLabel { get; set; }

        public YesNoToggleButton ReplayTutorial { get; private set; }
    }
}
