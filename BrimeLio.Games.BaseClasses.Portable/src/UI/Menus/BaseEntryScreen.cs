using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#if UNITY_STANDALONE || UNITY_ANDROID || UNITY_IOS
using BrimeLio.Games.BaseClasses.Unity;
#else
using BrimeLio.Games.BaseClasses.Portable;
#endif

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    public abstract class BaseEntryScreen<GAME> : BaseScreen<GAME> where GAME : PhysicsGame
    {
        /// <summary>
        /// High scores button Texture2D asset name to load.
        /// </summary>
        public abstract string HighScoresButtonAssetName { get; }

        /// <summary>
        /// Quick play button Texture2D asset name to load.
        /// </summary>
        public abstract string QuickPlayButtonAssetName { get; }

        /// <summary>
        /// Settings button Texture2D asset name to load.
        /// </summary>
        public abstract string SettingsButtonAssetName { get; }

        /// <summary>
        /// Purchase button Texture2D asset name to load.
        /// </summary>
        public abstract string PurchaseButtonAssetName { get; }

        /// <summary>
        /// Exit button Texture2D asset name to load.
        /// </summary>
        public abstract string ExitButtonAssetName { get; }
        public BaseEntryScreen(GAME game, 
            AnchorPointEnum anchor, 
            UIControl parent, 
            AnchorPointEnum? origin = null, 
            Vector2? topLeftMargin = null, 
            Vector2? bottomRightMargin = null, 
            Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
            Panel = new Panel(this);
            Children.Add(Panel);
        }

        public override bool IsHidden {
            get => base.IsHidden;
            set {
                base.IsHidden = value;
                if (!value)
                {
                    Refresh();
                }
            }
        }

        protected virtual void Refresh()
        {
            // override this to perform maintenance on the Entry screen.
        }

        private Button _highScoresButton;
        private Button _quickPlayButton;
        private Button _settingsButton;
        private Button _purchaseButton;
        private Button _exitButton;
        public virtual Vector2 HighScoresButtonOffset { get { return new Vector2(-256, -48); } }
        /// <summary>
        /// Get the high scores button.
        /// </summary>
        public virtual Button HighScoresButton
        {
            get
            {
                if (_highScoresButton == null)
                {
                    _highScoresButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter, 
                        PhysicsGame.Content.Load<Texture2D>(HighScoresButtonAssetName),
                        Panel, 
                        margin: new Vector2(0, 0),
                        offset: HighScoresButtonOffset);
                    Panel.Children.Add(_highScoresButton);
                }
                return _highScoresButton;
            }
        }

        public virtual Vector2 QuickPlayButtonOffset { get { return new Vector2(0, 0); } }
        /// <summary>
        /// Get the quick play button.
        /// </summary>
        public virtual Button QuickPlayButton
        {
            get
            {
                if (_quickPlayButton == null)
                {
                    _quickPlayButton = new Button(PhysicsGame, AnchorPointEnum.Center, 
                        PhysicsGame.Content.Load<Texture2D>(QuickPlayButtonAssetName), 
                        Panel, 
                        offset: QuickPlayButtonOffset);
                    Panel.Children.Add(_quickPlayButton);
                }
                return _quickPlayButton;
            }
        }

        public virtual Vector2 SettingsButtonOffset { get { return new Vector2(0, -48); } }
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
                        Panel, 
                        margin: new Vector2(0, 0),
                        offset: SettingsButtonOffset);
                    Panel.Children.Add(_settingsButton);
                }
                return _settingsButton;
            }
        }

        public Panel Panel { get; private set; }

        public virtual Vector2 PurchaseButtonOffset { get { return new Vector2(256, -48); } }
        /// <summary>
        /// Get the purchase button.
        /// </summary>
        public virtual Button PurchaseButton
        {
            get
            {
                if (_purchaseButton == null)
                {
                    _purchaseButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter,
                        PhysicsGame.Content.Load<Texture2D>(PurchaseButtonAssetName),
                        Panel,
                        margin: new Vector2(0, 0),
                        offset: PurchaseButtonOffset);
                    Panel.Children.Add(_purchaseButton);
                }
                return _purchaseButton;
            }
        }

        public virtual Vector2 ExitButtonOffset { get { return new Vector2(4, 16); } }
        /// <summary>
        /// Get the exit button.
        /// </summary>
        public virtual Button ExitButton
        {
            get
            {
                if (_exitButton == null)
                {
                    _exitButton = new Button(PhysicsGame, AnchorPointEnum.BottomRight, 
                        PhysicsGame.Content.Load<Texture2D>(ExitButtonAssetName), 
                        Panel, 
                        margin: new Vector2(0, 0),
                        offset: ExitButtonOffset);
                    if (PhysicsGame.Platform == SupportedPlatform.DirectX || PhysicsGame.Platform == SupportedPlatform.WindowsUniversal)
                    {
                        Panel.Children.Add(_exitButton);
                    }
                }
                return _exitButton;
            }
        }
    }
}
