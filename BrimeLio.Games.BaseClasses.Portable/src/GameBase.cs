namespace BrimeLio.Games.BaseClasses.Portable
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BrimeLio.Games.BaseClasses.Portable.UI;

    /// <summary>
    /// Base game that tracks game state, sizes the window per platform and sets up graphics.
    /// </summary>
    public abstract class GameBase : Game
    {
        private GameStateEnum _gameState;
        private GameStateEnum _gameStateLastStateChange;
        private GameStateEnum? _gameStateLastGameplayState;

        /// <summary>
        /// Construct the game
        /// </summary>
        public GameBase(SupportedPlatform platform, DeviceFormFactor formFactor, GameStateEnum initialState)
        {
            Platform = platform;
            FormFactor = formFactor;
            // Goes through the setter, so the last-state fields are set from the initial state as
            // well.
            GameState = initialState;
            CurrentGameId = Guid.NewGuid();
        }

        protected Guid CurrentGameId { get; set; }

        public void SetWindowSize()
        {
            // Only DirectX gets a fixed window sized from the display.
            if ((Platform == SupportedPlatform.DirectX))
            {
                var originalDimensions = new Vector2(1080, 1800);
                // The window is a quarter of the display height with a 1080:1800 aspect ratio; a
                // 1080-pixel display gives 162x270.
                var percentZoom = (GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height * 0.25f) / originalDimensions.Y;

                GraphicsManager.PreferredBackBufferWidth = (int)(originalDimensions.X * percentZoom);
                GraphicsManager.PreferredBackBufferHeight = (int)(originalDimensions.Y * percentZoom);
                GraphicsManager.IsFullScreen = false;
            }
            // Android draws at the game's own back buffer size.
            else if (Platform == SupportedPlatform.Android)
            {
                GraphicsManager.PreferredBackBufferWidth = PreferredBackBufferWidth;
                GraphicsManager.PreferredBackBufferHeight = PreferredBackBufferHeight;
            }
        }

        protected virtual void Construct()
        {

            // Must be called by derived classes; GraphicsManager and UIControls are null until it
            // runs.
            GraphicsManager = new GraphicsDeviceManager(this);
            if (Platform == SupportedPlatform.WindowsMono)
            {
                GraphicsManager.ToggleFullScreen();
                GraphicsManager.SupportedOrientations = SupportedOrientations;
            }
            else if (Platform == SupportedPlatform.WindowsUniversal)
            {
                GraphicsManager.PreferredBackBufferHeight = Window.ClientBounds.Height;
                GraphicsManager.PreferredBackBufferWidth = Window.ClientBounds.Width;
                if (FormFactor == DeviceFormFactor.Desktop)
                    GraphicsManager.IsFullScreen = false;
            }
            // Runs after the platform setup, so on DirectX its size and windowed mode take
            // priority.
            SetWindowSize();
            // Applies every preferred setting above in a single call.
            GraphicsManager.ApplyChanges();

            Content.RootDirectory = "Content";

            UIControls = new List<UIControl>();
        }

        protected bool ContentLoaded { get; set; }

        public virtual bool IsAdsSupported
        {
            get
            {
                // Ads are turned off for the OpenGL and DirectX platforms.
                if (Platform == SupportedPlatform.OpenGL || Platform == SupportedPlatform.DirectX)
                    return false;

                return true;
            }
        }


        /// <summary>
        /// Contains all the UI controls currently being managed
        /// </summary>
        protected List<UIControl> UIControls { get; private set; }

        /// <summary>
        /// This is the current state of the game and should be used when asking what state the game is in to be 
        /// able to update and draw relevantly.
        /// 
        /// Setting this, whether directly of via the constructor will 
        /// also update the last game state and last gameplay state
        /// </summary>
        public GameStateEnum GameState
        {
            get { return _gameState; }
            protected set
            {
                _gameState = value;
                this.GameStateLastStateChange = value;
                // Only gameplay states are stored here; other states leave the last gameplay state
                // unchanged.
                this.GameStateLastGameplayState = value;
            }
        }

        /// <summary>
        /// This is the last state that the game was knowingly in (setting the game state)
        /// </summary>
        public GameStateEnum GameStateLastStateChange
        {
            get
            {
                return _gameStateLastStateChange;
            }
            protected set
            {
                if (value != _gameStateLastStateChange)
                {
                    _gameStateLastStateChange = value;
                }
            }
        }

        /// <summary>
        /// This is the last gameplay state that the game is in - optional since games don't always have gameplay states
        /// </summary>
        public GameStateEnum? GameStateLastGameplayState
        {
            get
            {
                return _gameStateLastGameplayState;
            }
            protected set
            {
                GameStateEnum? oldValue = _gameStateLastGameplayState;
                if (oldValue != value)
                {
                    // Running, Ending and Tutorial are the only states counted as gameplay.
                    if (value == GameStateEnum.Running || value == GameStateEnum.Ending || value == GameStateEnum.Tutorial)
                    {
                        _gameStateLastGameplayState = value;
                    }
                }
            }
        }

        /// <summary>
        /// This is the game state as it was the last update - it is used to sense when the game state has changed
        /// - the GameState should always be set prior to any calls to the update method.
        /// </summary>
        public GameStateEnum GameStateLastUpdate { get; private set; }

        public DeviceFormFactor FormFactor { get; private set; }
        public SupportedPlatform Platform { get; private set; }
        public Camera2D Camera { get; protected set; }
        public GraphicsDeviceManager GraphicsManager { get; protected set; }
        protected SpriteBatch SpriteBatch { get; set; }




        protected abstract DisplayOrientation SupportedOrientations { get; set; }


        #region Inner workings

        /// <summary>
        /// Returns the screen dimensions - in screen pixels
        /// </summary>
        public Rectangle WindowDimensions
        {
            get
            {
                return Window.ClientBounds;
            }
        }

        /// <summary>
        /// Returns the centre point in screen pixels.
        /// </summary>
        public Vector2 ScreenCentrePoint
        {
            get
            {
                var centre = new Point(Window.ClientBounds.Width / 2, Window.ClientBounds.Height / 2);
                return new Vector2(centre.X, centre.Y);
            }
        }

        /// <summary>
        /// Returns the centre point in simulation units.
        /// </summary>
        public Vector2 ScreenCentrePointPhysical
        {
            get
            {
                // Before a camera is assigned this returns zero.
                if (Camera == null)
                    return Vector2.Zero;

                return this.Camera.ConvertScreenToWorldPhysical(ScreenCentrePoint);
            }
        }

        public Vector2 BottomRightWindowPixel
        {
            get
            {
                return new Vector2(Window.ClientBounds.Right, Window.ClientBounds.Bottom);
            }
        }


        /// <summary>
        /// Sealed so derived games work in Update2; GameStateLastUpdate is recorded only after that
        /// work.
        /// </summary>
        protected override sealed void Update(GameTime gameTime)
        {
            Update2(gameTime);

            base.Update(gameTime);

            // Recorded last, so during Update2 it still holds the state from the previous frame.
            GameStateLastUpdate = GameState;
        }

        protected abstract void Update2(GameTime gameTime);
        #endregion
        protected virtual void UpdateControls(GameTime gameTime)
        {
            // Walks over a copy, so controls may be added or removed while updating.
            foreach (var control in UIControls.ToList())
            {
                if (control.ShouldUpdate)
                {
                    control.Update(gameTime);
                }
            }
        }

        public abstract HumanGamePlayer HumanPlayer { get; }
        public abstract GamePlayer DemoPlayer { get; }


        public abstract bool SpecialAbilityFired(float speedingHealthCost, GameTime gameTime);

        protected abstract int PreferredBackBufferWidth { get; }
        protected abstract int PreferredBackBufferHeight { get; }
    }
}
