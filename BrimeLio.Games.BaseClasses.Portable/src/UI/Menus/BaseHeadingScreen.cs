using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#if UNITY_STANDALONE || UNITY_ANDROID || UNITY_IOS
using BrimeLio.Games.BaseClasses.Unity;
#else
using BrimeLio.Games.BaseClasses.Portable;
#endif

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    public abstract class BaseHeadingScreen<GAME> : BaseScreen<GAME> where GAME : PhysicsGame
    {
        /// <summary>
        /// Heading font.
        /// </summary>
        public abstract SpriteFont HeadingFont { get; }

        public abstract string HeadingText { get; }

        /// <summary>
        /// Back button Texture2D asset name to load.
        /// </summary>
        public abstract string BackButtonAssetName { get; }

        /// <summary>
        /// Default constructor for the BaseHeadingScreen object.
        /// </summary>
        public BaseHeadingScreen(GAME game, 
            AnchorPointEnum anchor, 
            UIControl parent, 
            AnchorPointEnum? origin = null, 
            Vector2? topLeftMargin = null, 
            Vector2? bottomRightMargin = null, 
            Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
        }
        public override void Draw(SpriteBatch s)
        {
            if (_heading == null)
            {
                Init();
            }
            base.Draw(s);
        }

        private void Init()
        {
            _heading = new TextLabel(
                game: PhysicsGame,
                anchor: AnchorPointEnum.TopCenter,
                font: HeadingFont,
                label: HeadingText,
                color: Microsoft.Xna.Framework.Color.White,
                parent: this,
                offset: HeadingOffset);
            Children.Add(_heading);
            _backButton = new Button(
                    game: PhysicsGame,
                    anchor: AnchorPointEnum.BottomCenter,
                    texture: PhysicsGame.Content.Load<Texture2D>(BackButtonAssetName),
                    parent: this,
                    margin: BackButtonMargin,
                    offset: BackButtonOffset);
            Children.Add(_backButton);
        }

        private TextLabel _heading;
        public virtual Vector2 HeadingOffset { get { return new Vector2(0, 0); } }
        /// <summary>
        /// Get the heading label.
        /// </summary>
        public TextLabel Heading
        {
            get
            {
                if (_heading == null)
                {
                    Init();
                }
                return _heading;
            }
        }

        public virtual Vector2 BackButtonMargin { get { return new Vector2(20, 20); } }
        public virtual Vector2 BackButtonOffset { get { return Vector2.Zero; } }

        private Button _backButton;
        /// <summary>
        /// Get the back button.
        /// </summary>
        public Button BackButton
        {
            get
            {
                if (_backButton == null)
                {
                    Init();
                }
                return _backButton;
            }
        }
    }
}
