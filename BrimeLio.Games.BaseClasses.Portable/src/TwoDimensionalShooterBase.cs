/*
 * Runs a two-dimensional shooter on top of PhysicsGame. Content loads on a background task while a
 * loading screen is drawn, then the game moves through a set of menu screens and a per-frame game
 * loop. ShowScreen is the one place that switches screens: it hides every other screen and sets
 * GameState, the pause timing and the banner-ad flag, and the button handlers here call it to move
 * between the entry, character select, gameplay, pause, settings, high score, statistics and game
 * over screens. Update2 reads player input, steers PlayerShip by keyboard, flick or tap-to-target,
 * and ends the game when the ship dies. Game-specific screens, content and rules come from the
 * abstract members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class TwoDimensionalShooterBase<GAMEDATA, GAMEDATAVALS, GAMEDATALOADER, GAME, HIGHSCORE, HIGHSCORETABLE, PLAYERCHARS, ENEMYCHARS> : PhysicsGame, IPauseGame
        where HIGHSCORE : HighScore
        where HIGHSCORETABLE : HighScoreTable<HIGHSCORE>
        where PLAYERCHARS : GameCharacters<GameCharacter>
        where ENEMYCHARS : GameCharacters<GameCharacter>
        where GAME : PhysicsGame
        where GAMEDATA : IBaseGameData<GAMEDATAVALS, HIGHSCORETABLE, HIGHSCORE>, new()
        where GAMEDATALOADER : IGameDataLoader<GAMEDATA, GAMEDATAVALS, HIGHSCORE, HIGHSCORETABLE>, new()
    {
        /// <summary>
        /// The screens ShowScreen can switch between. Each value maps to one of the abstract screen
        /// properties below.
        /// </summary>
        public enum ScreenTypeEnum
        {
            Gameplay,
            Entry,
            CharacterSelect,
            Paused,
            HighScore,
            Statistics,
            Settings,
            GameOver
        }

        /// <summary>
        /// Parameterless delegate types for the load, save and purchase events declared further
        /// down.
        /// </summary>
        private delegate void LoadGameDataEventArgs();
        protected delegate void SaveGameDataEventArgs();
        protected delegate void PurchaseGameEventArgs();

        #region Init

        #region Constructors

        /// <summary>
        /// Set by PauseGame and read by Update2, which then runs the pause-button handler.
        /// Deferring the pause to Update2 gives ShowScreen a GameTime, which its Paused branch
        /// reads to record PauseStartTimeMS.
        /// </summary>
        private bool _pauseOnNextUpdate = false;

        public TwoDimensionalShooterBase(SupportedPlatform platform, DeviceFormFactor formFactor, GameStateEnum initialState, IDeviceInfo deviceInfo, bool debugMode = false)
            : base(platform, formFactor, initialState, deviceInfo)
        {
            // Starts false so that Update2 and Draw run the loading-screen path until the
            // background task started in LoadContent sets it.
            this.ContentLoaded = false;
        }
        #endregion

        #region Fields

        /// <summary>
        /// Backing field for GameData. It is typed as the interface, so a freshly built GAMEDATA,
        /// the loader's result or the settings screen's copy can each replace it.
        /// </summary>
        private IBaseGameData<GAMEDATAVALS, HIGHSCORETABLE, HIGHSCORE> _baseGameData;

        private Microsoft.Xna.Framework.Vector2? _lastTouchPoint;

        #endregion

        #region Abstract

        /// <summary>
        /// Each screen comes from the subclass. ShowScreen treats a null property as not yet
        /// created and calls the matching Initialize method before it uses the screen.
        /// </summary>
        public abstract UI.Menus.BaseGameplayOverlayScreen<GAME> GameplayScreen { get; protected set; }

        public abstract UI.Menus.BaseEntryScreen<GAME> EntryScreen { get; protected set; }

        public abstract UI.Menus.BaseGameOverScreen<GAME> GameOverScreen { get; protected set; }

        public abstract UI.Menus.BasePausedScreen<GAME> PausedScreen { get; protected set; }

        public abstract UI.Menus.BaseCharacterSelectScreen<GAME> CharacterSelectScreen { get; protected set; }

        public abstract UI.Menus.BaseHighScoresScreen<HIGHSCORETABLE, HIGHSCORE, GAME> HighScoreScreen { get; protected set; }

        public abstract UI.Menus.BaseStatisticsScreen<GAMEDATA, GAME> StatisticsScreen { get; protected set; }

        public abstract UI.Menus.BaseSettingsScreen<GAMEDATA, GAME> SettingsScreen { get; protected set; }

        #endregion

        #region Base member overrides

        /// <summary>
        /// Sets defaults before base.Construct runs. GameState Opening makes the first loaded
        /// Update2 call StartDemo, and the purchase event is routed to PurchaseGame. GameData gets
        /// a fresh GAMEDATA until the background loader replaces it, and the window is made
        /// resizable only on the OpenGL and DirectX platforms.
        /// </summary>
        protected override void Construct()
        {
            IsMouseVisible = true;
            GameStartMilliseconds = 0;

            GameState = GameStateEnum.Opening;

            // The event's delegate returns void, so this is an async void lambda. The entry
            // screen's purchase handler that raises the event cannot await PurchaseGame or see its
            // exceptions.
            this.OnPurchaseGame += async () =>
            {
                await PurchaseGame();
            };

            // A default instance exists before loading completes, so reads of GameData during
            // start-up find an object. IsGameDataLoaded stays false until OnGameDataLoaded runs.
            GameData = new GAMEDATA();
            IsGameDataLoaded = false;

            if (Platform == SupportedPlatform.OpenGL ||
                Platform == SupportedPlatform.DirectX)
            {
                Window.AllowUserResizing = true;
            }

            base.Construct();
        }


        /// <summary>
        /// After base initialization, every window orientation change resets the camera zoom to
        /// BaseZoom. The Camera null check covers an orientation event that arrives before a camera
        /// has been set up.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            if (Window != null)
            {
                Window.OrientationChanged += (sender, e) =>
                {
                    if (Camera != null)
                    {
                        Camera.Zoom = BaseZoom;
                    }
                };
            }
        }

        /// <summary>
        /// This only sets a flag, and only while a game is running or ending; the next update
        /// shows the pause screen. GameplayScreen_PauseButton_OnClick clears the flag when the
        /// pause screen is shown.
        /// </summary>
        public virtual void PauseGame()
        {
            // Any other state, such as Demo or Paused, ignores the request, so calling this from a
            // menu or an already paused game changes nothing.
            if (GameState == GameStateEnum.Running ||
                GameState == GameStateEnum.Ending)
            {
                _pauseOnNextUpdate = true;
            }
        }

        /// <summary>
        /// The SpriteBatch and the Farseer unit ratio are set before base.LoadContent. The
        /// loading-screen content is then loaded on this thread so it can be drawn at once, and
        /// everything else is handed to LoadContentInBackground on a task.
        /// </summary>
        protected override void LoadContent()
        {
            SpriteBatch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(GraphicsDevice);
            
            // Farseer divides pixel values by this ratio to get simulation units. With a ratio of
            // 64, for example, a 128-pixel sprite becomes 2 units in the physics world.
            FarseerPhysics.ConvertUnits.SetDisplayUnitToSimUnitRatio(GameDisplayUnitToSimUnitRatio);

            base.LoadContent();

            LoadLoadingScreenContent();

            // Resetting the flag before the task starts keeps Update2 and Draw on the loading
            // screen if LoadContent runs again.
            ContentLoaded = false;
            // Any exception from the background load is swallowed, and ContentLoaded is still set
            // to true afterwards. The game therefore leaves the loading screen even when part of
            // the content failed to load.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    LoadContentInBackground();
                }
                catch (Exception) { /* do nothing */ }
                ContentLoaded = true;
            });
        }

        /// <summary>
        /// Runs on the background task in this order: game data, fonts, sprites, map, then the
        /// touch gestures. InitializeGameDataInBackground returns at the loader's first await that
        /// does not complete at once, so fonts and sprites can load while the data is still being
        /// read. IsGameDataLoaded marks when the data is actually ready.
        /// </summary>
        protected virtual void LoadContentInBackground()
        {
            InitializeGameDataInBackground();
            LoadFontContentInBackground();
            LoadSpriteContentInBackground();
            InitializeMapContentInBackground();

            // TouchPanel reports only the gestures enabled here, taken from HumanPlayer. The
            // settings back handler sets this again after the settings have been applied.
            Microsoft.Xna.Framework.Input.Touch.TouchPanel.EnabledGestures = HumanPlayer.SupportedGestures;
        }

        private void IntializeGameOverScreen()
        {
            GameOverScreen.BackButton.OnClick += GameOverScreen_BackButton_OnClick;
            GameOverScreen.OnHardwareBackButton += GameOverScreen_BackButton_OnClick;

            GameOverScreen.PlayAgainButton.OnClick += GameOverScreen_PlayAgainButton_OnClick;
        }

        /// <summary>
        /// When ReplayTutorial is on, playing again starts the tutorial instead of going to
        /// character select. The quick play button follows the same rule.
        /// </summary>
        private void GameOverScreen_PlayAgainButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent input)
        {
            if (GameData.ReplayTutorial)
            {
                this.ReplayTutorial(gameTime);
                return;
            }

            ShowScreen(ScreenTypeEnum.CharacterSelect, gameTime);
        }


        private void GameOverScreen_BackButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent input)
        {
            // ShowScreen's Entry branch does not read gameTime, so calling it without one is fine
            // here.
            ShowScreen(ScreenTypeEnum.Entry);
        }


        /// <summary>
        /// The settings screen's data object becomes GameData and is saved, and the touch gestures
        /// are applied again. Back from the menu, where GameState is Demo, returns to the entry
        /// screen; any other state goes back to the pause screen.
        /// </summary>
        private void SettingsScreen_BackButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent input)
        {
            GameData = SettingsScreen.Settings;
            Microsoft.Xna.Framework.Input.Touch.TouchPanel.EnabledGestures = HumanPlayer.SupportedGestures;
            SaveGameData();

            if (GameState == GameStateEnum.Demo)
            {
                ShowScreen(ScreenTypeEnum.Entry);
                return;
            }

            // No gameTime is passed here. When settings were opened from the pause screen
            // GameState is still Paused, because the Settings branch of ShowScreen leaves it
            // alone, so ShowScreen skips the branch that reads gameTime and the original
            // PauseStartTimeMS is kept.
            ShowScreen(ScreenTypeEnum.Paused);
        }

        private void SettingsScreen_ShowFireButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent input)
        {
            // Value is compared with true, so any value other than true stores false. The
            // replay-tutorial and hide-overlay toggles below follow the same pattern.
            if (SettingsScreen.ShowFireButton.Value == true)
            {
                GameData.ShowFireButton = true;
                return;
            }

            GameData.ShowFireButton = false;
        }

        private void SettingsScreen_ReplayTutorial_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent input)
        {
            if (SettingsScreen.ReplayTutorial.Value == true)
            {
                GameData.ReplayTutorial = true;
                return;
            }

            GameData.ReplayTutorial = false;
        }

        private void SettingsScreen_HideOverlayButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent input)
        {
            if (SettingsScreen.HideOverlayButton.Value == true)
            {
                GameData.HideGameplayOverlayScreen = true;
                return;
            }

            GameData.HideGameplayOverlayScreen = false;
        }

        protected virtual void InitializeSettingsScreen()
        {
            SettingsScreen.BackButton.OnClick += SettingsScreen_BackButton_OnClick;
            SettingsScreen.OnHardwareBackButton += SettingsScreen_BackButton_OnClick;

            SettingsScreen.ShowFireButton.OnClick += SettingsScreen_ShowFireButton_OnClick;
            SettingsScreen.ReplayTutorial.OnClick += SettingsScreen_ReplayTutorial_OnClick;
            SettingsScreen.HideOverlayButton.OnClick += SettingsScreen_HideOverlayButton_OnClick;

            SettingsScreen.SfxVolumeControl.Increase.OnClick += SettingsScreen_SfxVolumeControl_Increase_OnClick;
            SettingsScreen.SfxVolumeControl.Decrease.OnClick += SettingsScreen_SfxVolumeControl_Decrease_OnClick;

            SettingsScreen.MusicVolumeControl.Increase.OnClick += SettingsScreen_MusicVolumeControl_Increase_OnClick;
            SettingsScreen.MusicVolumeControl.Decrease.OnClick += SettingsScreen_MusicVolumeControl_Decrease_OnClick;
        }

        /// <summary>
        /// Music volume moves in steps from 0 to 10, and a click at either end does nothing, not
        /// even a refresh. The player volume is the step divided by 10, so step 7 gives
        /// MediaPlayer.Volume 0.7.
        /// </summary>
        private void SettingsScreen_MusicVolumeControl_Decrease_OnClick(Microsoft.Xna.Framework.GameTime arg1, InputEvent arg2)
        {
            if (GameData.MusicVolume > 0)
            {
                GameData.MusicVolume--;
                Microsoft.Xna.Framework.Media.MediaPlayer.Volume = GameData.MusicVolume / 10.0f;
                SettingsScreen.Refresh();
            }
        }

        private void SettingsScreen_MusicVolumeControl_Increase_OnClick(Microsoft.Xna.Framework.GameTime arg1, InputEvent arg2)
        {
            if (GameData.MusicVolume < 10)
            {
                GameData.MusicVolume++;
                Microsoft.Xna.Framework.Media.MediaPlayer.Volume = GameData.MusicVolume / 10.0f;
                SettingsScreen.Refresh();
            }
        }

        private void SettingsScreen_SfxVolumeControl_Decrease_OnClick(Microsoft.Xna.Framework.GameTime arg1, InputEvent arg2)
        {
            // The sound-effect volume uses the same 0 to 10 range. After each change a sample
            // effect plays so the new level can be heard; a click at 0 or 10 plays nothing.
            if (GameData.SfxVolume > 0)
            {
                GameData.SfxVolume--;
                SettingsScreen.Refresh();
                this.PlaySampleSfx();
            }
        }

        private void SettingsScreen_SfxVolumeControl_Increase_OnClick(Microsoft.Xna.Framework.GameTime arg1, InputEvent arg2)
        {
            // At 10 the click is ignored. Otherwise the volume rises by one step and the sample
            // effect plays at the new level.
            if (GameData.SfxVolume < 10)
            {
                GameData.SfxVolume++;
                SettingsScreen.Refresh();
                this.PlaySampleSfx();

            }
        }

        /// <summary>
        /// Both the on-screen back button and the hardware back button return to the entry screen.
        /// </summary>
        protected virtual void InitializeCharacterSelectScreen()
        {
            CharacterSelectScreen.BackButton.OnClick += CharacterSelectScreen_BackButton_OnClick;
            CharacterSelectScreen.OnHardwareBackButton += CharacterSelectScreen_BackButton_OnClick;
        }

        private void CharacterSelectScreen_BackButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            ShowScreen(ScreenTypeEnum.Entry, gameTime);
        }

        protected virtual void InitializeStatisticsScreen()
        {
            StatisticsScreen.BackButton.OnClick += StatisticsScreen_BackButton_OnClick;
            StatisticsScreen.OnHardwareBackButton += StatisticsScreen_BackButton_OnClick;
        }

        private void StatisticsScreen_BackButton_OnClick (Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            ShowScreen(ScreenTypeEnum.Entry, gameTime);
        }

        /// <summary>
        /// Resuming happens three ways: the play button, the hardware back button, or releasing
        /// Space or P. Restart and settings have their own handlers.
        /// </summary>
        protected virtual void InitializePausedScreen()
        {
            PausedScreen.PlayButton.OnClick += PausedScreen_PlayButton_OnClick;
            PausedScreen.OnHardwareBackButton += PausedScreen_PlayButton_OnClick;
            PausedScreen.OnKeyPress += PausedScreen_OnKeyPress;

            PausedScreen.RestartButton.OnClick += PausedScreen_RestartButton_OnClick;

            PausedScreen.SettingsButton.OnClick += PausedScreen_SettingsButton_OnClick;
        }

        private void PausedScreen_SettingsButton_OnClick (Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            ShowScreen(ScreenTypeEnum.Settings, gameTime);
        }

        private void PausedScreen_RestartButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            // Restart goes through EndGame, so the game over screen and the interstitial check
            // run; it does not start a new game directly.
            EndGame(gameTime, false);
        }

        private void PausedScreen_OnKeyPress(Microsoft.Xna.Framework.GameTime gameTime, KeyboardInputEvent[] keys)
        {
            // Only key-up events for Space or P count, so holding the key down resumes once, on
            // release. The same keys pause the game in GameplayScreen_OnKeyPress.
            if (keys.Any(k => ((k.Key == Microsoft.Xna.Framework.Input.Keys.Space || k.Key == Microsoft.Xna.Framework.Input.Keys.P) && k.State == Microsoft.Xna.Framework.Input.KeyState.Up)))
            {
                ShowScreen(ScreenTypeEnum.Gameplay, gameTime);
            }
        }

        private void PausedScreen_PlayButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            ShowScreen(ScreenTypeEnum.Gameplay, gameTime);
        }

        protected virtual void InitializeHighScoreScreen()
        {
            HighScoreScreen.BackButton.OnClick += HighScoreScreen_BackButton_OnClick;
            HighScoreScreen.OnHardwareBackButton += HighScoreScreen_BackButton_OnClick;
        }

        private void HighScoreScreen_BackButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            ShowScreen(ScreenTypeEnum.Entry, gameTime);
        }

        protected virtual void InitializeEntryScreen()
        {
            EntryScreen.QuickPlayButton.OnClick += EntryScreen_QuickPlayButton_OnClick;
            EntryScreen.HighScoresButton.OnClick += EntryScreen_HighScoresButton_OnClick;
            EntryScreen.SettingsButton.OnClick += EntryScreen_SettingsButton_OnClick;
            EntryScreen.PurchaseButton.OnClick += EntryScreen_PurchaseButton_OnClick;
        }

        /// <summary>
        /// Raises OnPurchaseGame, which Construct wires to PurchaseGame. The null check covers the
        /// case where no handler is subscribed.
        /// </summary>
        private void EntryScreen_PurchaseButton_OnClick(Microsoft.Xna.Framework.GameTime arg1, InputEvent arg2)
        {
            if (OnPurchaseGame != null)
            {
                OnPurchaseGame();
            }
        }

        private void EntryScreen_SettingsButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            this.ShowScreen(ScreenTypeEnum.Settings, gameTime);
        }

        private void EntryScreen_HighScoresButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            ShowScreen(ScreenTypeEnum.HighScore, gameTime);
        }

        private void EntryScreen_QuickPlayButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            // When the ReplayTutorial setting is on, quick play starts the tutorial; otherwise it
            // opens character selection.
            if (GameData.ReplayTutorial)
            {
                this.ReplayTutorial(gameTime);
                return;
            }

            ShowScreen(ScreenTypeEnum.CharacterSelect, gameTime);
        }

        protected virtual void InitializeGameOverScreen()
        {
            GameOverScreen.PlayAgainButton.OnClick += GameOverScreen_PlayAgainButton_OnClick;
            GameOverScreen.BackButton.OnClick += GameOverScreen_BackButton_OnClick;
            GameOverScreen.OnHardwareBackButton += GameOverScreen_BackButton_OnClick;
        }

        /// <summary>
        /// Left and Right are bound to both OnClick and OnHeld, so holding a button turns the ship
        /// again each time OnHeld fires. The on-screen ability button shares the special-ability
        /// handler, and the hardware back button pauses like the pause button.
        /// </summary>
        protected virtual void InitializeGameplayScreen()
        {
            GameplayScreen.LeftButton.OnClick += GameplayScreen_LeftButton_OnClick;
            GameplayScreen.LeftButton.OnHeld += GameplayScreen_LeftButton_OnClick;
            GameplayScreen.RightButton.OnClick += GameplayScreen_RightButton_OnClick;
            GameplayScreen.RightButton.OnHeld += GameplayScreen_RightButton_OnClick;

            GameplayScreen.SpecialAbilityButton.OnClick += GameplayScreen_SpecialAbilityButton_OnClick;
            GameplayScreen.OnScreenAbilityButton.OnClick += GameplayScreen_SpecialAbilityButton_OnClick;
            GameplayScreen.PauseButton.OnClick += GameplayScreen_PauseButton_OnClick;

            GameplayScreen.OnKeyPress += GameplayScreen_OnKeyPress;
            GameplayScreen.OnHardwareBackButton += GameplayScreen_PauseButton_OnClick;
        }

        private void GameplayScreen_OnKeyPress(Microsoft.Xna.Framework.GameTime gameTime, KeyboardInputEvent[] keys)
        {
            if (keys.Any(k => ((k.Key == Microsoft.Xna.Framework.Input.Keys.Space || k.Key == Microsoft.Xna.Framework.Input.Keys.P) && k.State == Microsoft.Xna.Framework.Input.KeyState.Up)))
            {
                // Calls the pause button's OnClick delegate directly with a null InputEvent, so
                // keyboard pausing runs every handler attached to that button.
                GameplayScreen.PauseButton.OnClick(gameTime, null);
            }
        }

        private void GameplayScreen_PauseButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            // The flag is cleared because the pause happens now. Left set, Update2 would run this
            // handler again on every later frame.
            _pauseOnNextUpdate = false;

            ShowScreen(ScreenTypeEnum.Paused, gameTime);
		}

        private void GameplayScreen_SpecialAbilityButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            // While IsTutorial stays true, each press adds two to
            // SpecialAbilitiesFiredForTutorial: one before FireSpecialAbility and one after it.
            if (IsTutorial)
            {
                this.SpecialAbilitiesFiredForTutorial++;
            }

            PlayerShip.FireSpecialAbility(gameTime);

            if (IsTutorial)
            {
                this.SpecialAbilitiesFiredForTutorial++;
            }
        }

        private void GameplayScreen_RightButton_OnClick(Microsoft.Xna.Framework.GameTime arg1, InputEvent arg2)
        {
            // Buttons turn the ship only in ArcadeStyle; in other control methods they are ignored
            // here. Subtracting a negative turn rate adds it, so with TurnRateDegrees 5 the target
            // becomes Rotation plus about 0.0873 radians.
            if (Player.TouchControlMethodChosen == GamePlayer.TouchControlMethod.ArcadeStyle)
            {
                if (IsTutorial)
                {
                    this.TutorialSkyTaps++;
                }
                PlayerShip.TargetRotation = PlayerShip.Rotation - Microsoft.Xna.Framework.MathHelper.ToRadians(-PlayerShip.TurnRateDegrees);
            }
        }

        private void GameplayScreen_LeftButton_OnClick(Microsoft.Xna.Framework.GameTime gameTime, InputEvent arg2)
        {
            if (Player.TouchControlMethodChosen == GamePlayer.TouchControlMethod.ArcadeStyle)
            {
                if (IsTutorial)
                {
                    this.TutorialSkyTaps++;
                }
                // The left button subtracts the turn rate, the opposite of the right button. The
                // keyboard Left arrow in Update2 uses the same formula.
                PlayerShip.TargetRotation = PlayerShip.Rotation - Microsoft.Xna.Framework.MathHelper.ToRadians(PlayerShip.TurnRateDegrees);
            }
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// The total time paused in the current game. StartGame resets it to zero, and ShowScreen
        /// adds each pause's length when gameplay resumes; for example, a pause from 10,000 ms to
        /// 13,500 ms adds 3,500.
        /// </summary>
        public double TotalGamePauseTimeMS
        {
            get;
            private set;
        }

        /// <summary>
        /// Reset by StartDemo and StartGame and incremented once per Update2 pass through the Demo,
        /// Running or Ending states. UpdateEnemyCounts runs when the count is a multiple of 250, so
        /// on counts 0, 250, 500 and so on.
        /// </summary>
        protected long UpdateCountThisGame
        {
            get;
            set;
        }

        /// <summary>
        /// LoadContent hands this ratio to Farseer's ConvertUnits before any content loads.
        /// </summary>
        public abstract float GameDisplayUnitToSimUnitRatio
        {
            get;
        }

        public abstract float MaxZoomIn
        {
            get;
        }

        public abstract float MaxZoomOut
        {
            get;
        }

        #region Sprite Fonts

        public Microsoft.Xna.Framework.Graphics.SpriteFont PlayTipFont
        {
            get;
            protected set;
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont NormalFont
        {
            get;
            protected set;
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont SubheadingFont
        {
            get;
            protected set;
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont HeadingFont
        {
            get;
            protected set;
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont TitleFont
        {
            get;
            protected set;
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont TitleFontDrone
        {
            get;
            protected set;
        }


        public Microsoft.Xna.Framework.Graphics.SpriteFont SuperTitleFont
        {
            get;
            protected set;
        }

        #endregion

        #region Score Related Fields

        /// <summary>
        /// StartGame sets it to zero. CurrentHighScore and the BrokeHighScore check in Update2
        /// compare it with the top local high score.
        /// </summary>
        public virtual int CurrentScore
        {
            get; set;
        }

        /// <summary>
        /// The total game time in milliseconds when the demo or game started.
        /// GetMillisecondsSinceGameStart subtracts it, and the value does not account for pauses.
        /// </summary>
        protected double GameStartMilliseconds
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by Update2 when the score reaches the stored best, and cleared at the end of EndGame
        /// after the game over screen and interstitial check have run.
        /// </summary>
        public bool BrokeHighScore
        {
            get;
            private set;
        }

        public int CurrentHighScore
        {
            get
            {
                // Returns the larger of the current score and the top local score. With a score of
                // 1,200 against a best of 900 the result is 1,200. This reads Scores[0], so the
                // local table needs at least one entry.
                return CurrentScore > GameData.LocalHighScores.Scores[0].Score ? CurrentScore : GameData.LocalHighScores.Scores[0].Score;
            }
        }

        #endregion

        #region Game Display/Play Related

        /// <summary>
        /// StartDemo and StartGame replace this ship. Player reads and writes go through it, so the
        /// ship must exist before Player is used.
        /// </summary>
        public BrimeLio.Games.BaseClasses.Portable.Sprites.TextureSpriteBase<PLAYERCHARS, ENEMYCHARS> PlayerShip
        {
            get;
            private set;
        }

        public virtual GamePlayer Player
        {
            get
            {
                return PlayerShip.Player;
            }
            set
            {
                PlayerShip.Player = value;
            }
        }

        public IBaseGameData<GAMEDATAVALS, HIGHSCORETABLE, HIGHSCORE> GameData
        {
            get
            {
                return _baseGameData;
            }
            protected set
            {
                _baseGameData = value;
            }
        }

        /// <summary>
        /// Time at which the game was paused
        /// </summary>
        public double PauseStartTimeMS
        {
            get;
            private set;
        }

        protected int SpecialAbilitiesFiredForTutorial
        {
            get;
            set;
        }

        protected int TutorialSkyTaps
        {
            get;
            set;
        }

        #endregion

        #region Game Data Loaded

        /// <summary>
        /// OnGameDataLoaded sets this flag. Update2's game loop and StartMusic both wait for it.
        /// </summary>
        public bool IsGameDataLoaded
        {
            get;
            private set;
        }

        private event LoadGameDataEventArgs _onLoadGameData;

        /// <summary>
        /// SaveGameData raises this event without a null check, so a subclass must subscribe before
        /// any save happens.
        /// </summary>
        protected event SaveGameDataEventArgs OnSaveGameData;

        protected event PurchaseGameEventArgs OnPurchaseGame;

        /// <summary>
        /// Update2 recomputes this from ShouldStartTutorial at the start of every frame, and
        /// EndGame sets it to false.
        /// </summary>
        protected virtual bool IsTutorial
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region Methods

        #region Resource Managment

        protected abstract void LoadLoadingScreenContent();

        protected abstract void InitialiseCamera(Sprites.SpriteBase trackingSprite);

        protected abstract void LoadFontContentInBackground();

        protected abstract void InitializeMapContentInBackground();

        protected abstract void LoadSpriteContentInBackground();

        public abstract void EnemyKilled(Sprites.TextureSprite enemySprite, Sprites.TextureSprite bullet);

        protected abstract Microsoft.Xna.Framework.Media.Song GameMusic
        {
            get;
        }

        /// <summary>
        /// Subscribes the loading lambda to the private event and raises it. The lambda awaits the
        /// loader; any exception is treated as having no saved data and yields a new GAMEDATA on
        /// which StartNewData is called. After OnGameDataLoaded it syncs the game network sign-in
        /// with the AutoSignIntoGameNetwork setting.
        /// </summary>
        protected void InitializeGameDataInBackground()
        {
            _onLoadGameData += async () =>
            {
                try
                {
                    GAMEDATALOADER loader = new GAMEDATALOADER();
                    GameData = await loader.LoadData();
                }
                catch (Exception)
                {
                    // new data file!
                    GameData = new GAMEDATA();
                    GameData.StartNewData();
                }

                OnGameDataLoaded();

                // A null sign-in status counts as not signed in. Not signed in with auto sign-in
                // on calls the sign-in with doLogin true; signed in with auto sign-in off calls it
                // with doLogin false; the other two combinations make no call.
                bool isSignedIn = GameNetworkProvider.IsSignedIntoGameNetwork ?? false;
                if (!isSignedIn && GameData.AutoSignIntoGameNetwork)
                {
                    await GameNetworkProvider.SignIntoGameNetworkWithReadPermission(doLogin:true);
                }
                else if (isSignedIn && !GameData.AutoSignIntoGameNetwork)
                {
                    await GameNetworkProvider.SignIntoGameNetworkWithReadPermission(doLogin: false);
                }
            };

            // Raising the event runs the async lambda on this thread until its first await that
            // does not complete at once. Control then returns to LoadContentInBackground while
            // loading continues.
            _onLoadGameData();
        }

        /// <summary>
        /// Sets the flag that lets Update2's game loop and StartMusic proceed. An override that
        /// does not call this base method leaves both waiting.
        /// </summary>
        protected virtual void OnGameDataLoaded()
        {
            IsGameDataLoaded = true;
        }

        protected abstract void UpdateStatisticsScreenValues();

        protected abstract void UpdateSettingsScreenValues();

        /// <summary>
        /// Runs only once game data is loaded, because the volume comes from GameData.MusicVolume,
        /// and only when a song is supplied. The song repeats, and the volume is set after Play.
        /// Any exception from MediaPlayer is swallowed, so music failures leave the game running
        /// without sound.
        /// </summary>
        protected virtual void StartMusic()
        {
            if (IsGameDataLoaded && GameMusic != null)
            {
                try
                {
                    Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
                    Microsoft.Xna.Framework.Media.MediaPlayer.Play(GameMusic);

                    Microsoft.Xna.Framework.Media.MediaPlayer.Volume = GameMusicVolumeToMediaPlayerVolume(GameData.MusicVolume);
                }
                catch (Exception) { /* do nothing */ }
            }
        }

        protected virtual void SaveGameData()
        {
            // Saving is done entirely by whoever subscribed to OnSaveGameData; this method only
            // raises the event.
            OnSaveGameData();
        }

        protected abstract Task PurchaseGame();

        public abstract Task OnGamePurchased();

        public abstract Task OnGameNotPurchased(bool wasError, object errorData);

        protected abstract void ReplayTutorial(Microsoft.Xna.Framework.GameTime gameTime);

        public virtual void OnSignedIntoGameNetwork(bool isSignedIn)
        {
            // Records which game network was used when sign-in succeeds. A false result leaves the
            // stored value unchanged.
            if (isSignedIn)
            {
                GameData.SignedIntoGameNetwork = GameNetworkProvider.GameNetworkTypeUsed;
            }
        }

        protected abstract void PlaySampleSfx();

        protected abstract void ShareHighScores();

        #endregion

        /// <summary>
        /// A static generator shared by every instance of this class. GetRandomPixelWorldPoint
        /// draws its coordinates from it.
        /// </summary>
        protected static Random _randomGenerator = new Random();

        protected abstract bool ShouldDisplayInterstitial();

        protected abstract void DisplayInterstitial();

        #region Utility

        protected abstract GameCharacter DefaultCharacter();

        /// <summary>
        /// Picks random points until one falls outside every screen region. Random.Next excludes
        /// the upper bound, so x lies in [Left, Right) and y in [Top, Bottom). If half the world is
        /// covered, about two tries are needed on average. If the regions cover the whole of
        /// worldBounds the loop never ends.
        /// </summary>
        protected Microsoft.Xna.Framework.Point GetRandomPixelWorldPoint(Microsoft.Xna.Framework.Rectangle worldBounds, ToroidalSpace2D.RectangleWithOffset[] screenRegions)
        {
            Microsoft.Xna.Framework.Point xy;
            var pointNotInScreenRegionFound = false;

            do
            {
                var x = _randomGenerator.Next(worldBounds.Left, worldBounds.Right);
                var y = _randomGenerator.Next(worldBounds.Top, worldBounds.Bottom);

                xy = new Microsoft.Xna.Framework.Point(x, y);

                // A point that ContainsPoint reports as inside any of the screen regions is
                // rejected, and the loop draws another one.
                if (ToroidalSpace2D.RectangleWithOffset.ContainsPoint(xy, screenRegions))
                {
                    pointNotInScreenRegionFound = false;
                }
                else
                {
                    pointNotInScreenRegionFound = true;
                }

            } while (!pointNotInScreenRegionFound);

            return xy;
        }

        public abstract bool IsTargetableEnemy(Sprites.TextureSpriteBase<ENEMYCHARS, PLAYERCHARS> enemy);

        protected abstract void UpdateLoadingScreen(Microsoft.Xna.Framework.GameTime gameTime);

        /// <summary>
        /// Update2 and Draw keep the loading screen while this returns true, even after
        /// ContentLoaded is set. The default lets them move on as soon as content is loaded.
        /// </summary>
        protected virtual bool StillShowLoadingScreen(Microsoft.Xna.Framework.GameTime gameTime)
        {
            return false;
        }

        protected abstract void DrawLoadingScreen(Microsoft.Xna.Framework.GameTime gameTime);

        #endregion

        protected abstract Sprites.TextureSpriteBase<PLAYERCHARS, ENEMYCHARS> CreatePlayerShip(GameCharacter playerCharacter, GamePlayer player);

        protected abstract void DrawProdMode(Microsoft.Xna.Framework.GameTime gameTime);
        #region Abstract methods - game specific

        protected abstract bool ShouldStartTutorial();

        protected abstract void UpdateEnemyCounts(Microsoft.Xna.Framework.GameTime gameTime);

        #endregion

        #region Screens

        /// <summary>
        /// The body is empty, so PhysicsGame's UnloadContent is not called from here.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Shows the specified screen and hides all other screens
        /// </summary>
        /// <param name="screenType">The screen being opened</param>
        protected virtual void ShowScreen(ScreenTypeEnum screenType, Microsoft.Xna.Framework.GameTime gameTime = null)
        {
            UI.UIControl screenToShow;

            // Each case creates its screen through the Initialize method when the property is
            // null, then selects it. An enum value with no case throws NotImplementedException.
            switch (screenType)
            {
                case ScreenTypeEnum.Gameplay:
                    if (GameplayScreen == null)
                    {
                        InitializeGameplayScreen();
                    }
                    screenToShow = GameplayScreen;
                    break;
                case ScreenTypeEnum.Entry:
                    if (EntryScreen == null)
                    {
                        InitializeEntryScreen();
                    }
                    screenToShow = EntryScreen;
                    break;
                case ScreenTypeEnum.CharacterSelect:
                    if (CharacterSelectScreen == null)
                    {
                        InitializeCharacterSelectScreen();
                    }
                    screenToShow = CharacterSelectScreen;
                    break;
                case ScreenTypeEnum.Paused:
                    if (PausedScreen == null)
                    {
                        InitializePausedScreen();
                    }
                    screenToShow = PausedScreen;
                    break;
                case ScreenTypeEnum.HighScore:
                    if (HighScoreScreen == null)
                    {
                        InitializeHighScoreScreen();
                    }
                    screenToShow = HighScoreScreen;
                    break;
                case ScreenTypeEnum.Statistics:
                    if (StatisticsScreen == null)
                    {
                        InitializeStatisticsScreen();
                    }
                    screenToShow = StatisticsScreen;
                    break;
                case ScreenTypeEnum.Settings:
                    if (SettingsScreen == null)
                    {
                        InitializeSettingsScreen();
                    }
                    screenToShow = SettingsScreen;
                    break;
                case ScreenTypeEnum.GameOver:
                    if (GameOverScreen == null)
                    {
                        InitializeGameOverScreen();
                    }
                    screenToShow = GameOverScreen;
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Every screen that exists is hidden except the chosen one, compared by reference.
            // Screens that are still null are skipped.
            if (GameplayScreen != null)
            {
                GameplayScreen.IsHidden = !ReferenceEquals(GameplayScreen, screenToShow);
            }
            if (EntryScreen != null)
            {
                EntryScreen.IsHidden = !ReferenceEquals(EntryScreen, screenToShow);
            }
            if (CharacterSelectScreen != null)
            {
                CharacterSelectScreen.IsHidden = !ReferenceEquals(CharacterSelectScreen, screenToShow);
            }
            if (PausedScreen != null)
            {
                PausedScreen.IsHidden = !ReferenceEquals(PausedScreen, screenToShow);
            }
            if (HighScoreScreen != null)
            {
                HighScoreScreen.IsHidden = !ReferenceEquals(HighScoreScreen, screenToShow);
            }
            if (StatisticsScreen != null)
            {
                StatisticsScreen.IsHidden = !ReferenceEquals(StatisticsScreen, screenToShow);
            }
            if (SettingsScreen != null)
            {
                SettingsScreen.IsHidden = !ReferenceEquals(SettingsScreen, screenToShow);
            }
            if (GameOverScreen != null)
            {
                GameOverScreen.IsHidden = !ReferenceEquals(GameOverScreen, screenToShow);
            }
            // Returning to gameplay adds the length of the pause to the game's earlier pauses. The
            // state is then restored to the last gameplay state, or Running when none is recorded.
            if (ReferenceEquals(GameplayScreen, screenToShow))
            {
                // The banner ad is hidden only during gameplay; each of the other branches below
                // turns it back on.
                AdsProvider.ShowBannerAd = false;
                if (GameState == GameStateEnum.Paused)
                {
                    // Only a return from Paused adds to the pause total, and this needs a non-null
                    // gameTime. For example, paused at 42,000 ms and resumed at 45,000 ms adds
                    // 3,000.
                    TotalGamePauseTimeMS += gameTime.TotalGameTime.TotalMilliseconds - PauseStartTimeMS;
                }
                GameState = GameStateLastGameplayState ?? GameStateEnum.Running;
            }
            else if (ReferenceEquals(EntryScreen, screenToShow))
            {
                AdsProvider.ShowBannerAd = true;
                // Showing the entry screen always puts the game in Demo, which the settings back
                // handler and the game loop both rely on.
                GameState = GameStateEnum.Demo;
            }
            else if (ReferenceEquals(PausedScreen, screenToShow) && GameState != GameStateEnum.Paused)
            {
                AdsProvider.ShowBannerAd = true;
                // This branch runs only when the game is not already paused. Coming back to the
                // pause screen from Settings therefore keeps the first PauseStartTimeMS, and since
                // the other branches do not match, the ad flag stays as it was.
                PauseStartTimeMS = gameTime.TotalGameTime.TotalMilliseconds;

                GameState = GameStateEnum.Paused;
            }
            else if (ReferenceEquals(StatisticsScreen, screenToShow))
            {
                AdsProvider.ShowBannerAd = true;
                // The statistics values are refreshed on every visit, so they reflect the data at
                // the moment the screen opens.
                UpdateStatisticsScreenValues();
            }
            else if (ReferenceEquals(SettingsScreen, screenToShow))
            {
                AdsProvider.ShowBannerAd = true;
                // Filling the controls from GameData here is what SettingsScreen.Settings later
                // hands back to the back-button handler.
                UpdateSettingsScreenValues();
            }
            else if (ReferenceEquals(HighScoreScreen, screenToShow))
            {
                AdsProvider.ShowBannerAd = true;
            }
            else if (ReferenceEquals(CharacterSelectScreen, screenToShow))
            {
                AdsProvider.ShowBannerAd = true;
            }
            else if (ReferenceEquals(GameOverScreen, screenToShow))
            {
                AdsProvider.ShowBannerAd = true;
            }
        }

        protected virtual UI.UIControl GetVisibleMenu()
        {
            // Returns EntryScreen whichever screen is showing. A subclass can override this to
            // report another screen.
            return EntryScreen;
        }

        #endregion

        #region Game Loop

        public Microsoft.Xna.Framework.Vector2? LastTouchPoint
        {
            get;
            private set;
        }

        private Microsoft.Xna.Framework.Vector2? GetLastTouchPoint(GestureInputEvent[] gestureInputs,
                                                                    MouseButtonEvent[] mouseInputs,
                                                                    TouchInputEvent[] touchInputs)
        {
            if ((gestureInputs.Length == 0) && (mouseInputs.Length == 0) && (touchInputs.Length == 0))
            {
                return _lastTouchPoint;
            }

            Microsoft.Xna.Framework.Vector2? lastTouch = null;

            if ((touchInputs != null) && (touchInputs.Length != 0))
            {
                lastTouch = touchInputs[0].Position;
            }

            if (lastTouch == null)
            {
                if ((gestureInputs != null) && (gestureInputs.Any(gi => gi.GestureType == Microsoft.Xna.Framework.Input.Touch.GestureType.Tap)))
                {
                    lastTouch = gestureInputs.First(gi => gi.GestureType == Microsoft.Xna.Framework.Input.Touch.GestureType.Tap).Position;
                }
            }

            MouseButtonEvent mouseClickEvent = mouseInputs.FirstOrDefault(mi => (mi.State == MouseButtonState.Released) && (mi.Button == MouseButtons.Left));
            if ((lastTouch == null) && (mouseInputs != null) && (mouseClickEvent != null))
            {
                lastTouch = mouseClickEvent.Position.ToVector2();
            }

            if (lastTouch.HasValue)
            {
                _lastTouchPoint = lastTouch;
            }


            return _lastTouchPoint;
        }

        /// <summary>
        /// Each frame recomputes the tutorial flag, updates the controls and the base class with
        /// the camera at BaseZoom, and then either runs the game logic or updates the loading
        /// screen. The loading path returns early, which skips restoring the previous zoom.
        /// </summary>
        protected override void Update2(Microsoft.Xna.Framework.GameTime gameTime)
        {
            this.IsTutorial = this.ShouldStartTutorial();
            #region Setup updating controls for frame

            // UpdateControls and base.Update2 run with the camera at BaseZoom and distance 1. The
            // zoom saved here is restored at the end of a loaded frame.
            var prevZoom = Camera.Zoom;
            Camera.Zoom = BaseZoom;

            Camera.SetDistanceFromCamera(1.0f);

            UpdateControls(gameTime);

            #endregion

            base.Update2(gameTime);

            if (ContentLoaded && !StillShowLoadingScreen(gameTime))
            {
                // The gameplay screen must exist before the pending-pause call below runs its
                // pause handler.
                if (GameplayScreen == null)
                {
                    InitializeGameplayScreen();
                }

                // A pause asked for through PauseGame shows the paused screen, as the pause button
                // does.
                if (_pauseOnNextUpdate)
                {
                    GameplayScreen_PauseButton_OnClick(gameTime, null);
                }

                #region Demo loop

                // Opening is the state Construct sets, so the first loaded frame creates the demo
                // ship with DemoPlayer. This runs before the data-loaded check, so PlayerShip
                // exists even while the data is still loading.
                if (GameState == GameStateEnum.Opening)
                {
                    StartDemo(gameTime);
                }

                #endregion

                #region Grab all user input

                // Input types a player does not support become empty arrays. mouseInputs feeds the
                // homing-style mouse fallback further down.
                GestureInputEvent[] gestureInputs = (HumanPlayer.IsGesturesSupported ? HumanPlayer.GetUnhandledGestureEvents(gameTime) : new GestureInputEvent[] { });
                KeyboardInputEvent[] keyboardInputs = (HumanPlayer.IsKeyboardSupported ? HumanPlayer.GetUnhandledKeyboardEvents(gameTime) : new KeyboardInputEvent[] { });
                HardwareInputEvent[] hardwareInputs = HumanPlayer.GetUnhandledHardwareEvents(gameTime);
                MouseInputEvent[] mouseInputs = (HumanPlayer.IsMouseSupported ? HumanPlayer.GetUnhandledMouseEvents(gameTime) : new MouseInputEvent[] { });
                TouchInputEvent[] touchInputs = (HumanPlayer.IsTouchesSupported ? HumanPlayer.GetUnhandledTouchEvents(gameTime) : new TouchInputEvent[] { });

                if (Player != HumanPlayer)
                {
                    GestureInputEvent[] gestureInputs2 = (Player.IsGesturesSupported ? Player.GetUnhandledGestureEvents(gameTime) : new GestureInputEvent[] { });
                    KeyboardInputEvent[] keyboardInputs2 = (Player.IsKeyboardSupported ? Player.GetUnhandledKeyboardEvents(gameTime) : new KeyboardInputEvent[] { });
                }

                #endregion

                #region Messy Game Loop Stuff (First Call, Demo Action, Running Action)

                if (IsGameDataLoaded)
                {
                    // On the first frame after the data is ready, the game is put in Demo and the
                    // entry screen is shown once; the flag keeps this from repeating.
                    if (_firstSwitch)
                    {
                        _firstSwitch = false;
                        GameState = GameStateEnum.Demo;
                        ShowScreen(ScreenTypeEnum.Entry, gameTime);
                    }

                    // Opening moves on to Demo. Demo, Running and Ending run input handling and
                    // the end-of-game checks, while Paused and any other state skip them for the
                    // frame.
                    switch (GameState)
                    {
                        case GameStateEnum.Opening:
                            GameState = GameStateEnum.Demo;
                            break;
                        case GameStateEnum.Demo:
                        case GameStateEnum.Running:
                        case GameStateEnum.Ending:
                            {
                                // Left takes precedence over Right, so only one turn applies per
                                // frame. With TurnRateDegrees 4, Left sets the target to Rotation
                                // minus about 0.0698 radians and Right to Rotation plus the same.
                                // Releasing Up fires the special ability.
                                if (Player.IsKeyboardSupported)
                                {
                                    KeyboardInputEvent[] keyboardInputEvents = Player.GetUnhandledKeyboardEvents(gameTime);

                                    if (keyboardInputEvents.Any(key => key.Key == Microsoft.Xna.Framework.Input.Keys.Left && key.State == Microsoft.Xna.Framework.Input.KeyState.Down))
                                    {
                                        if (IsTutorial)
                                        {
                                            this.TutorialSkyTaps++;
                                        }
                                        PlayerShip.TargetRotation = PlayerShip.Rotation - Microsoft.Xna.Framework.MathHelper.ToRadians(PlayerShip.TurnRateDegrees);
                                    }
                                    else if (keyboardInputEvents.Any(key => key.Key == Microsoft.Xna.Framework.Input.Keys.Right && key.State == Microsoft.Xna.Framework.Input.KeyState.Down))
                                    {
                                        if (IsTutorial)
                                        {
                                            this.TutorialSkyTaps++;
                                        }
                                        PlayerShip.TargetRotation = PlayerShip.Rotation - Microsoft.Xna.Framework.MathHelper.ToRadians(-PlayerShip.TurnRateDegrees);
                                    }
                                    if (keyboardInputEvents.Any(key => key.Key == Microsoft.Xna.Framework.Input.Keys.Up && key.State == Microsoft.Xna.Framework.Input.KeyState.Up))
                                    {
                                        if (IsTutorial)
                                        {
                                            this.SpecialAbilitiesFiredForTutorial++;
                                        }
                                        PlayerShip.FireSpecialAbility(gameTime);
                                    }
                                }

                                // The loop walks over a snapshot of PhysicalSprites, so changes to
                                // that collection made during the loop do not break the
                                // enumeration.
                                foreach (var sprite in PhysicalSprites.ToArray())
                                {
                                    GamePlayer player;

                                    // The player is taken from PlayerShip, from an enemy-typed
                                    // sprite, or left null for other sprites. Only the PlayerShip
                                    // branches below act on the touch input.
                                    if (ReferenceEquals(sprite, PlayerShip))
                                    {
                                        player = PlayerShip.Player;
                                    }
                                    else
                                    {
                                        Sprites.TextureSpriteBase<ENEMYCHARS, PLAYERCHARS> sp = sprite as Sprites.TextureSpriteBase<ENEMYCHARS, PLAYERCHARS>;
                                        if (sp != null)
                                        {
                                            player = sp.Player;
                                        }
                                        else
                                        {
                                            player = null;
                                        }
                                    }

                                    if (player != null)
                                    {
                                        var playerTouchScreenInputs = player.GetUnhandledTouchScreenEvents(gameTime);

                                        // In FlickStyle, the first flick sets the target rotation
                                        // to the negated angle that Angle.FromVector gives for the
                                        // flick's Delta, and the flick is marked handled. A tap
                                        // fires the special ability; it is not marked handled and
                                        // does not add to the tutorial counters.
                                        if (sprite == PlayerShip && (PlayerShip.Player.TouchControlMethodChosen == GamePlayer.TouchControlMethod.FlickStyle))
                                        {
                                            var touchEvents = playerTouchScreenInputs.OfType<GestureInputEvent>();
                                            var firstflick = touchEvents.FirstOrDefault(input => input.GestureType == Microsoft.Xna.Framework.Input.Touch.GestureType.Flick);
                                            if (firstflick != null) // fling ship in flicked direction
                                            {
                                                PlayerShip.TargetRotation = 0 - MonoGame.Extended.Angle.FromVector(firstflick.Delta).Radians;

                                                firstflick.IsHandled = true;
                                            }
                                            var tap = touchEvents.FirstOrDefault(input => input.GestureType == Microsoft.Xna.Framework.Input.Touch.GestureType.Tap);
                                            if (tap != null) // activating special ability
                                            {
                                                PlayerShip.FireSpecialAbility(gameTime);
                                            }
                                        }
                                        else if (sprite == PlayerShip && (PlayerShip.Player.TouchControlMethodChosen == GamePlayer.TouchControlMethod.HomingInStyle))
                                        {
                                            // Only the rectangle's Center is used below, and
                                            // inflating both sides by the same amount leaves the
                                            // centre where it was.
                                            var spriteRect = PlayerShip.PixelWorldRectangle;
                                            spriteRect.Inflate(1.75f, 1.75f);

                                            Microsoft.Xna.Framework.Vector2? tapLocation = null;
                                            // This handles each unhandled tap in turn. A later tap
                                            // overrides the target chosen by an earlier one in the
                                            // same frame. With no tap, one pass runs without one, so
                                            // a mouse click can stand for it.
                                            foreach (var screenTap in playerTouchScreenInputs.Where(i => !i.IsHandled && i.IsTap).DefaultIfEmpty())
                                            {
                                                // When there is no unhandled tap, the first
                                                // unhandled left-button release from the mouse
                                                // stands in for it. The mouse event is not marked
                                                // handled.
                                                if (screenTap != null)
                                                {
                                                    tapLocation = screenTap.Position;
                                                }
                                                else
                                                {
                                                    // on windows if it is not a touch screen, then it is a kind of 'tap'
                                                    var mouseEvent = mouseInputs.FirstOrDefault(input => input.SourceType == InputSourceType.MouseButton &&
                                                                                                        !input.IsHandled &&
                                                                                                        (input as MouseButtonEvent).State == MouseButtonState.Released &&
                                                                                                        (input as MouseButtonEvent).Button == MouseButtons.Left);
                                                    if (mouseEvent != null)
                                                    {
                                                        tapLocation = (mouseEvent as MouseButtonEvent).Position.ToVector2();
                                                    }
                                                }

                                                if (tapLocation.HasValue)
                                                {
                                                    // The tap is converted from screen coordinates to a
                                                    // world pixel point. It can fall outside the world
                                                    // boundary when the view extends past an edge.
                                                    var tapInPixelWorldSpace = Camera.ConvertScreenToWorldPixel(tapLocation.Value).ToPoint();

                                                    BrimeLio.Games.BaseClasses.Portable.Sprites.TextureSpriteBase<ENEMYCHARS, PLAYERCHARS> closestEnemy = null;
                                                    var closestEnemyDistanceFromPoint = -1.0f;

                                                    var pixelTapWorldPointWithWrapping = tapInPixelWorldSpace;

                                                    // The world wraps, so a tap outside the boundary is
                                                    // shifted by one world width or height. With a
                                                    // boundary from 0 to 2,000 wide, a tap at x -150
                                                    // becomes 1,850.
                                                    if (!PixelWorldBoundary.Contains(tapInPixelWorldSpace))
                                                    {
                                                        // wrap around!
                                                        int x = tapInPixelWorldSpace.X;
                                                        int y = tapInPixelWorldSpace.Y;
                                                        if (tapInPixelWorldSpace.Y < PixelWorldBoundary.Top)
                                                        {
                                                            y += PixelWorldBoundary.Height;
                                                        }
                                                        else if (tapInPixelWorldSpace.Y > PixelWorldBoundary.Bottom)
                                                        {
                                                            y -= PixelWorldBoundary.Height;
                                                        }
                                                        if (tapInPixelWorldSpace.X < PixelWorldBoundary.Left)
                                                        {
                                                            x += PixelWorldBoundary.Width;
                                                        }
                                                        else if (tapInPixelWorldSpace.X > PixelWorldBoundary.Right)
                                                        {
                                                            x -= PixelWorldBoundary.Width;
                                                        }
                                                        pixelTapWorldPointWithWrapping = new Microsoft.Xna.Framework.Point(x, y);
                                                    }

                                                    // create a wrapped rectangle around the tap point such that the 
                                                    // Camera zoom is applied - which will make it easier to hit ships when zoomed out
                                                    var renderedZoomedRect = Camera.ConvertScreenToWorldPixel();
                                                    // The search box is one fifth of the visible world
                                                    // area in each dimension, centred on the wrapped
                                                    // tap, so it grows as the camera zooms out. With a
                                                    // visible area of 1,600 by 900 the box is 320 by
                                                    // 180, with its top-left corner at the tap minus
                                                    // (160, 90).
                                                    var wrappedTapWorldRectWidth = renderedZoomedRect.Width / 5;
                                                    var wrappedTapWorldRectHeight = renderedZoomedRect.Height / 5;
                                                    var wrappedTapWorldRectLocation = new Microsoft.Xna.Framework.Point(pixelTapWorldPointWithWrapping.X - (wrappedTapWorldRectWidth / 2),
                                                                                                                        pixelTapWorldPointWithWrapping.Y - (wrappedTapWorldRectHeight / 2));

                                                    var wrappedTapWorldRect = new Microsoft.Xna.Framework.Rectangle(wrappedTapWorldRectLocation, new Microsoft.Xna.Framework.Point(wrappedTapWorldRectWidth, wrappedTapWorldRectHeight));

                                                    // Candidates are enemy-typed sprites, other than the
                                                    // ship, whose rectangles intersect the search box.
                                                    // Each is then checked with IsTargetableEnemy, and
                                                    // the one whose position is nearest the wrapped tap
                                                    // wins. Ties keep the earlier sprite because the
                                                    // comparison is strict; the initial -1 distance is
                                                    // replaced by the first candidate.
                                                    var possibleTargets = PhysicalSprites.OfType<BrimeLio.Games.BaseClasses.Portable.Sprites.TextureSpriteBase<ENEMYCHARS, PLAYERCHARS>>().Where(i => ((object)i != PlayerShip) && i.PixelWorldRectangle.Intersects(wrappedTapWorldRect));

                                                    foreach (var target in possibleTargets.Where(i => IsTargetableEnemy(i)))
                                                    {
                                                        if (closestEnemy == null)
                                                        {
                                                            closestEnemy = target;
                                                            closestEnemyDistanceFromPoint = Microsoft.Xna.Framework.Vector2.Distance(pixelTapWorldPointWithWrapping.ToVector2(), target.PixelWorldPosition);
                                                        }
                                                        else
                                                        {
                                                            var thisEnemyDist = Microsoft.Xna.Framework.Vector2.Distance(pixelTapWorldPointWithWrapping.ToVector2(), target.PixelWorldPosition);

                                                            if (thisEnemyDist < closestEnemyDistanceFromPoint)
                                                            {
                                                                closestEnemyDistanceFromPoint = thisEnemyDist;
                                                                closestEnemy = target;
                                                            }
                                                        }
                                                    }


                                                    // When nothing targetable is near, the ship turns
                                                    // toward the unwrapped tap point relative to its
                                                    // centre. The Y component is negated, so a tap 100
                                                    // pixels right of and 100 pixels above the centre
                                                    // gives the vector (100, 100).
                                                    if (closestEnemy == null)
                                                    {
                                                        if (IsTutorial)
                                                        {
                                                            this.TutorialSkyTaps++;
                                                        }
                                                        // clicked on/near nothing, rotate the ship that way and clear the currently targeted enemy
                                                        PlayerShip.TargetEnemy = null;
                                                        var rotationDir = tapInPixelWorldSpace.ToVector2() - spriteRect.Center.ToVector2();
                                                        rotationDir = new Microsoft.Xna.Framework.Vector2(rotationDir.X, -rotationDir.Y);
                                                        PlayerShip.TargetRotation = MonoGame.Extended.Angle.FromVector(rotationDir);
                                                    }
                                                    else if (closestEnemy != sprite)
                                                    {
                                                        // we tapped an enemy, set that as our targeted enemy!
                                                        // dont set the targeted enemy to self
                                                        PlayerShip.TargetEnemy = closestEnemy;
                                                    }
                                                }
                                            }

                                            // Each frame, even without a tap, a target that has
                                            // been removed is dropped before lock-on is applied.
                                            if ((PlayerShip.TargetEnemy != null) && PlayerShip.TargetEnemy.IsRemoved)
                                            {
                                                PlayerShip.TargetEnemy = null;
                                            }

                                            if ((PlayerShip.TargetEnemy != null) && PlayerShip.LockOntoEnemyTargets)
                                            {
                                                // ship locks onto its target enemy, rotate to face it
                                                var pixelPosOfTargetEnemy = PlayerShip.TargetEnemy.GetWrappedPixelWorldPosition();
                                                // The ship turns toward the target's wrapped
                                                // position, with Y negated in the same way as for a
                                                // tap on empty space.
                                                var vectorToTarget = pixelPosOfTargetEnemy - spriteRect.Center.ToVector2();
                                                vectorToTarget = new Microsoft.Xna.Framework.Vector2(vectorToTarget.X, -vectorToTarget.Y);
                                                PlayerShip.TargetRotation = MonoGame.Extended.Angle.FromVector(vectorToTarget);
                                            }
                                        }
                                    }
                                }

                                #region Update game state

                                if (GameState == GameStateEnum.Running || GameState == GameStateEnum.Ending)
                                {
                                    // Because StartGame resets the count to zero, enemy counts are
                                    // updated on the first frame of a game and then every 250
                                    // updates.
                                    if (UpdateCountThisGame % 250 == 0)
                                    {
                                        UpdateEnemyCounts(gameTime);
                                    }

                                    // The "n0" format groups thousands using the current culture
                                    // with no decimals; in en-US, 12345 is shown as "12,345".
                                    GameplayScreen.CurrentHighScoreText = string.Format("{0:n0}", CurrentHighScore);
                                }

                                // This is set when the score has reached the stored best but is
                                // still under best plus 200. With a best of 1,000, scores from
                                // 1,000 to 1,199 set it; once set, it stays set until EndGame
                                // clears it. The check runs in Demo frames as well.
                                if (CurrentHighScore == CurrentScore && CurrentScore < GameData.LocalHighScores.Scores[0].Score + 200)
                                {
                                    BrokeHighScore = true;
                                }

                                // The demo ship's death does not end anything; only a dead ship in
                                // Running or Ending calls EndGame.
                                if (PlayerShip.ShipState == Sprites.TextureSpriteBase<PLAYERCHARS, ENEMYCHARS>.ShipStateEnum.Dead)
                                {
                                    if ((GameState == GameStateEnum.Running) || (GameState == GameStateEnum.Ending))
                                    {
                                        EndGame(gameTime);
                                    }
                                }

                                // This counts Demo frames as well as Running and Ending frames.
                                UpdateCountThisGame++;

                                #endregion
                            }
                            break;
                        default:
                            break;
                    }
                }

                #endregion
            }
            else
            {
                // Until content is loaded and StillShowLoadingScreen returns false, the frame only
                // advances the loading screen.
                UpdateLoadingScreen(gameTime);
                return;
            }

            Camera.Zoom = prevZoom;

            return;
        }

        /// <summary>
        /// Saves the current zoom, sets BaseZoom, and returns a view scaled by BaseZoom over the
        /// old zoom and shifted horizontally. With BaseZoom 1 and an old zoom of 2, the scale is
        /// 0.5 and the shift is 0.25 of the viewport width, 200 pixels on an 800-wide screen. Call
        /// ReZoomCameraWithOldZoom afterwards to restore the zoom.
        /// </summary>
        protected Microsoft.Xna.Framework.Matrix UnzoomCameraAndRememberOldZoom()
        {
            _unzoomCameraOldZoom = Camera.Zoom;
            Camera.Zoom = BaseZoom;

            float unzoomedView = BaseZoom / _unzoomCameraOldZoom;
            var deviceWidth = GraphicsDevice.Viewport.Width;
            // Camera.View is read after Zoom has been set to BaseZoom, so the matrix starts from
            // the unzoomed view.
            return Camera.View * Microsoft.Xna.Framework.Matrix.CreateScale(unzoomedView) * Microsoft.Xna.Framework.Matrix.CreateTranslation((1.0f - unzoomedView) * (deviceWidth / 2f), 0f, 0f);
        }

        protected void ReZoomCameraWithOldZoom()
        {
            // The stored zoom starts at 0, so calling this before UnzoomCameraAndRememberOldZoom
            // sets the zoom to 0.
            Camera.Zoom = _unzoomCameraOldZoom;
        }

        /// <summary>
        /// True until the first frame after game data loads, when Update2 clears it and shows the
        /// entry screen.
        /// </summary>
        private bool _firstSwitch = true;

        private float _unzoomCameraOldZoom;

        /// <summary>
        /// Clears the tutorial flag, shows the game over screen, shows an interstitial when
        /// ShouldDisplayInterstitial returns true, and then clears BrokeHighScore.
        /// </summary>
        protected virtual void EndGame(Microsoft.Xna.Framework.GameTime gameTime, bool beatGame = false)
        {
            IsTutorial = false;

            ShowScreen(ScreenTypeEnum.GameOver, gameTime);


            if (ShouldDisplayInterstitial())
            {
                DisplayInterstitial();
            }

            BrokeHighScore = false;
        }

        /// <summary>
        /// Keeps the current ship's character when a ship already exists, otherwise it uses
        /// DefaultCharacter. A new DemoPlayer ship is built, the camera follows it and the state
        /// becomes Demo. Score and pause time are not reset here.
        /// </summary>
        protected virtual void StartDemo(Microsoft.Xna.Framework.GameTime gameTime)
        {
            GameStartMilliseconds = gameTime.TotalGameTime.TotalMilliseconds;
            UpdateCountThisGame = 0;

            GameCharacter playerChar = PlayerShip == null ? DefaultCharacter() : PlayerShip.Character;

            PlayerShip = CreatePlayerShip(playerChar, DemoPlayer);
            InitialiseCamera(PlayerShip);

            GameState = GameStateEnum.Demo;
        }

        /// <summary>
        /// Resets the start time, the pause total, the update count and the score, then builds a
        /// ship for HumanPlayer at full health with the camera following it. GameState is not
        /// changed here.
        /// </summary>
        protected virtual void StartGame(Microsoft.Xna.Framework.GameTime gameTime, GameCharacter playerCharacter)
        {
            GameStartMilliseconds = gameTime.TotalGameTime.TotalMilliseconds;
            TotalGamePauseTimeMS = 0;
            UpdateCountThisGame = 0;

            PlayerShip = CreatePlayerShip(playerCharacter, HumanPlayer);
            InitialiseCamera(PlayerShip);

            CurrentScore = 0;

            PlayerShip.CurrentHealthPercent = PlayerShip.FullHealthPercent;
        }

        protected double GetMillisecondsSinceGameStart(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The raw elapsed time, including pauses. A start at 5,000 ms and a current time of
            // 65,000 ms gives 60,000; subtract TotalGamePauseTimeMS to get time actually played.
            return gameTime.TotalGameTime.TotalMilliseconds - GameStartMilliseconds;
        }

        protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Draw(gameTime);

            if (ContentLoaded && !StillShowLoadingScreen(gameTime))
            {
                // StartMusic is tried once and the flag is set whatever happens. If game data is
                // not loaded at that moment, StartMusic returns without playing and this call does
                // not try again.
                if (!_musicStarted)
                {
                    StartMusic();
                    _musicStarted = true;
                }

                DrawProdMode(gameTime);
            }
            else
            {
                DrawLoadingScreen(gameTime);
            }

            return;
        }

        private bool _musicStarted = false;

        /// <summary>
        /// Draws sprites once through the wrapped regions in Item2. Each sprite that intersects a
        /// region's original rectangle is drawn, in DrawIndex order, shifted back by that region's
        /// offset. Its physics body is enabled, and it is removed from the caller's toDraw list, so
        /// a sprite inside two regions is drawn only once. The outer loop stops once the list is
        /// empty.
        /// </summary>
        protected void DrawSprites(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, IList<Sprites.SpriteBase> toDraw, Tuple<ToroidalSpace2D.RectangleWithOffset[], ToroidalSpace2D.RectangleWithOffset[]> regions, float distanceFromCamera = 1f)
        {
            Camera.SetDistanceFromCamera(distanceFromCamera);

            foreach (var region in regions.Item2)
            {
                // ToList materializes the filtered sprites before the loop, so removing sprites
                // from toDraw inside the loop does not break the enumeration.
                foreach (var sprite in toDraw.Where(s => region.OriginalRectangle.Intersects(s.PixelWorldRectangle)).ToList().OrderBy(s => s.DrawIndex))
                {
                    var spriteWorldRectangle = sprite.PixelWorldRectangle;

                    var finalWorldPoint = new Microsoft.Xna.Framework.Point(spriteWorldRectangle.X - region.Offset.X,
                                                                            spriteWorldRectangle.Y - region.Offset.Y);

                    // The sprite's centre is passed: a rectangle X of 1,950 with a region offset
                    // of 2,000 becomes -50, and a 64-pixel-wide texture puts the centre at -18.
                    var adjustedCenter = new Microsoft.Xna.Framework.Point((int)(finalWorldPoint.X + (sprite.WidthOfTexture / 2f)), (int)(finalWorldPoint.Y + (sprite.HeightOfTexture / 2f)));
                    sprite.Draw(spriteBatch, adjustedCenter);
                    sprite.PhysicalBody.Enabled = true;

                    toDraw.Remove(sprite);
                }

                if (toDraw.Count() == 0)
                {
                    break;
                }
            }

            // Undoes the distance set at the top, so later drawing uses the camera's normal
            // distance.
            Camera.ResetDistanceFromCamera();
        }
        #endregion
        #endregion
    }
}
