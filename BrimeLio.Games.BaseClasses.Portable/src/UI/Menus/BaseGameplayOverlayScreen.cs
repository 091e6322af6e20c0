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
    /// This screen is the Gameplay Overlay screen.  This screen is typically drawn on top of
    /// the game while gameplay is in progress.  This includes score displays, movement and
    /// ability buttons, and a screen pause button.
    /// </summary>
    public abstract class BaseGameplayOverlayScreen<GAME> : BaseScreen<GAME> where GAME : PhysicsGame
    {
        private Button _pauseButton;
        /// <summary>
        /// Get or sets the current coin tally as a string.
        /// </summary>
        public abstract string CurrentCoinTally { get; set; }

        /// <summary>
        /// Get or sets the current high score as a string.
        /// </summary>
        public abstract string CurrentHighScoreText { get; set; }

        /// <summary>
        /// Get or sets the current score as a string.
        /// </summary>
        public abstract string CurrentScoreText { get; set; }

        /// <summary>
        /// Get the left button.
        /// </summary>
        public abstract Button LeftButton { get;  }

        /// <summary>
        /// Get the right button.
        /// </summary>
        public abstract Button RightButton { get; }
        /// <summary>
        /// Get the special ability button.
        /// </summary>
        public abstract Button SpecialAbilityButton { get; }
        /// <summary>
        /// Get the on screen ability button.
        /// </summary>
        public abstract Button OnScreenAbilityButton { get; }
        /// <summary>
        /// The pause button Texture2D asset name to load.
        /// </summary>
        public abstract string PauseButtonAssetName { get; }

        /// <summary>
        /// Default constructor for the BaseGameplayOverlayScreen object.
        /// </summary>
        public BaseGameplayOverlayScreen(GAME game, 
            AnchorPointEnum anchor, 
            UIControl parent, 
            AnchorPointEnum? origin = null, 
            Vector2? topLeftMargin = null, 
            Vector2? bottomRightMargin = null, 
            Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
            TopLeftMargin = new Vector2(16, 16);
            BottomRightMargin = new Vector2(16, 16);
        }

        public virtual Vector2 PauseButtonOffset { get { return Vector2.Zero; } }
        /// <summary>
        /// Get the pause button.
        /// </summary>
        public virtual Button PauseButton 
        { 
            get
            {
                if (_pauseButton == null)
                {
                    _pauseButton = new Button(PhysicsGame, AnchorPointEnum.BottomRight,
                        PhysicsGame.Content.Load<Texture2D>(PauseButtonAssetName), this,
                        margin: new Vector2(BottomRightMargin.X, TopLeftMargin.Y),
                        offset: PauseButtonOffset);
                    _pauseButton.IsHidden = false;
                    // We attach the pause button to our current screens children to make sure
                    // it is updated and drawn.
                    Children.Add(PauseButton);
                }
                return _pauseButton;
            }
        }
    }
}
