using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#if UNITY_STANDALONE || UNITY_ANDROID || UNITY_IOS
using BrimeLio.Games.BaseClasses.Unity;
#else
using BrimeLio.Games.BaseClasses.Portable;
#endif

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    /// <summary>
    /// The base paused screen object.
    /// </summary>
    public abstract class BasePausedScreen<GAME> : BaseScreen<GAME> where GAME : PhysicsGame
    {
        private Button _playButton;
        private Button _restartButton;
        private Button _settingsButton;
        private TextLabel _title;
        protected abstract Vector2 PlayButtonOffset { get; }
        /// <summary>
        /// Get the big play button Texture2D asset name to load.
        /// </summary>
        public abstract string BigPlayButtonAssetName { get; }

        /// <summary>
        /// Get the restart button Texture2D asset name to load.
        /// </summary>
        public abstract string RestartButtonAssetName { get; }

        /// <summary>
        /// Get the title font.
        /// </summary>
        public abstract SpriteFont TitleFont { get; }

        /// <summary>
        /// Get the restart button offset.
        /// </summary>
        public abstract Vector2? RestartButtonOffset { get; }

        /// <summary>
        /// Get the settings button offset.
        /// </summary>
        public abstract Vector2? SettingsButtonOffset { get; }

        /// <summary>
        /// Get the settings button texture.
        /// </summary>
        public abstract string SettingsButtonAssetName { get; }

        /// <summary>
        /// Initialize the paused screen object.
        /// </summary>
        public BasePausedScreen(GAME game, 
            AnchorPointEnum anchor, 
            UIControl parent, 
            AnchorPointEnum? origin = null, 
            Vector2? topLeftMargin = null, 
            Vector2? bottomRightMargin = null, 
            Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
            Children.Add(PlayButton);
            Children.Add(RestartButton);
            Children.Add(TitleText);
            Children.Add(SettingsButton);
        }

        /// <summary>
        /// Get the play button.
        /// </summary>
        public virtual Button PlayButton
        {
            get
            {
                if (_playButton == null)
                {
                    _playButton = new Button(Game, AnchorPointEnum.Center,
                        Game.Content.Load<Texture2D>(BigPlayButtonAssetName), this,
                        offset: PlayButtonOffset);
                }
                return _playButton;
            }
        }

        /// <summary>
        /// Get the restart button.
        /// </summary>
        public virtual Button RestartButton
        {
            get
            {
                if (_restartButton == null)
                {
                    _restartButton = new Button(Game, AnchorPointEnum.BottomCenter, 
                        Game.Content.Load<Texture2D>(RestartButtonAssetName), this,
                        offset: RestartButtonOffset,
                        margin: new Vector2(0, 64));
#if WINDOWS_UWP
                    _restartButton.Scale = 0.40f;
#endif
                }
                return _restartButton;
            }
        }

        /// <summary>
        /// Get the settings button.
        /// </summary>
        public virtual Button SettingsButton
        {
            get
            {
                if (_settingsButton == null)
                {
                    _settingsButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, 
                        PhysicsGame.Content.Load<Texture2D>(SettingsButtonAssetName), 
                        this, 
                        offset: SettingsButtonOffset, margin: new Vector2(0, 64));
#if WINDOWS_UWP
                    _settingsButton.Scale = 0.40f;
#endif
                }
                return _settingsButton;
            }
        }

        /// <summary>
        /// Get the title text.
        /// </summary>
        public virtual TextLabel TitleText
        {
            get
            {
                if (_title == null)
                {
                    _title = new TextLabel(Game, AnchorPointEnum.TopCenter, TitleFont, "Paused", Color.Yellow, this, offset: new Vector2(0, 0));
                }
                return _title;
            }
        }
    }
}
