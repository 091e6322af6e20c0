/*
 * Runs the bird-versus-drone game on top of a generic two-dimensional shooter base: it sets
 * platform sizes, zoom, content loading, the menu screens and the purchase flow, and drives play
 * on each update. Each Update2 call sets zoom from the bird's speed, advances the wrapping cloud
 * map and stores its visible regions, which DrawProdMode later uses for sprites and clouds; it
 * also adds timed score and steps through the tutorial tips. UpdateEnemyCounts tops up bugs,
 * drones and a single drone boss from thresholds on tutorial progress, score and elapsed time, and
 * OnEnemyCollision turns contacts into explosions, health changes, points and coin stars.
 * StartGame and StartDemo issue a new CurrentGameId, which delayed popup callbacks check so they
 * stop once another game begins. EndGame records the game into GameData, saves it and returns to
 * the demo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using MonoGame.Extended;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using MonoGame.Extended.Tweening;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Menus;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable.Abilities;
using ColorHelper = MonoGame.Extended.ColorHelper;
using BrimeLio.Games.BirdVsDrone.Portable.Explosions;
using System.Threading.Tasks;
using BrimeLio.Games.BirdVsDrone.Portable.Menus;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    /// <summary>
    /// Derived games supply OpenBetaFeedback and OnBossDestroyed; the latter is called each time a
    /// drone boss is destroyed, before the check for the final boss.
    /// </summary>
    public abstract class BirdVsDroneGame : TwoDimensionalShooterBase<BirdVsDroneData, BirdVsDroneDataUpdateValues, BirdVsDroneDataLoader, BirdVsDroneGame, LocalHighScore, LocalHighScoreTable, GameCharacters<GameCharacter>, GameCharacters<GameCharacter>>
    {
        /// <summary>
        /// The cloud map is a 5 by 5 grid of tiles that wraps at its edges, and its pixel boundary
        /// is also what PixelWorldBoundary reports as the world's edge.
        /// </summary>
        private const int MAP_TILES_ACROSS = 5;
        private const int MAP_TILES_DOWN = 5;
        protected abstract void OpenBetaFeedback();
        protected abstract void OnBossDestroyed();
        private SoundEffect _explosion;

        private Map _cloudsNear;

        /// <summary>
        /// Longest combo of the current game; StartGame resets it to 0 and EndGame passes it into
        /// GameData.
        /// </summary>
        private int _thisGameLongestCombo;

        private GamePlayer _demoPlayer;
        private BirdVsDroneHumanGamePlayer _humanPlayer;
        private Song _gameMusic;

        /// <summary>
        /// Number of drone bosses created since the last EndGame. NewDroneBoss raises it and
        /// derives each boss's difficulty from it, and GetDesiredDroneCount stops plain drones once
        /// it reaches the final boss count.
        /// </summary>
        private int _droneBossesCreated;
        /// <summary>
        /// Milliseconds of play gathered since the last timed score award; Update2 adds each
        /// frame's elapsed time and sets it back to 0 when it awards a step.
        /// </summary>
        private int _scoreIncrementDelay;
        /// <summary>
        /// Set by DrawProdMode when a running game has a slow frame after its first 500 updates,
        /// and cleared by StartGame and StartDemo; while set, every physical body is disabled
        /// before drawing.
        /// </summary>
        private bool _runningSlow;
        /// <summary>
        /// Visible tile regions of the cloud map, captured in Update2 and read by DrawProdMode so
        /// sprites and clouds are drawn for the same regions.
        /// </summary>
        private Tuple<ToroidalSpace2D.RectangleWithOffset[], ToroidalSpace2D.RectangleWithOffset[]> _screenRegions;

        public BirdVsDronePerformanceMonitor PerformanceMonitor
        {
            get;
            private set;
        }
        public int ScoreBaseIncrement { get { return Constants.SCORE_BASE_INCREMENT; } }
        public int ScoreIncrementDelayMS { get { return Constants.SCORE_INCREMENT_DELAY_MS; } }
        private Star _sampleCoinForSfx;
        /// <summary>
        /// Setting the score also writes a thousands-separated copy to the gameplay overlay, e.g.
        /// 12345 appears as 12,345 in an English culture. While no gameplay screen exists the whole
        /// assignment is dropped, so the base score keeps its previous value.
        /// </summary>
        public override int CurrentScore
        {
            get
            {
                return base.CurrentScore;
            }
            set
            {
                if (null == GameplayScreen)
                {
                    return;
                }
                GameplayScreen.CurrentScoreText = String.Format("{0:n0}", value);
                base.CurrentScore = value;
            }
        }
        /// <summary>
        /// Each getter builds a fresh list on every call. The combined permissions property joins
        /// the read and publish sets with Union, which keeps a permission that appears in both only
        /// once.
        /// </summary>
        protected virtual IEnumerable<string> FacebookReadPermissions
        {
            get
            {
                return new List<string>() {"public_profile"}.AsEnumerable();
            }
        }
        protected virtual IEnumerable<string> FacebookPublishPermissions
        {
            get
            {
                return new List<string>() {"publish_actions"}.AsEnumerable();
            }
        }
        protected virtual IEnumerable<string> FacebookAllPermissions
        {
            get
            {
                return FacebookReadPermissions.Union(FacebookPublishPermissions);
            }
        }
        public override float GameDisplayUnitToSimUnitRatio
        {
            get
            {
                return Constants.GAME_DISPLAY_UNIT_TO_SIM_UNIT_RATIO;
            }
        }
        public override float MaxZoomIn
        {
            get
            {
                return Constants.MAX_IN_ZOOM;
            }
        }
        public override float MaxZoomOut
        {
            get
            {
                return Constants.MAX_OUT_ZOOM;    
            }
        }
        /// <summary>
        /// Created on first access and reused afterwards, so every caller gets the same AI player;
        /// HumanPlayer below follows the same pattern with the game-specific human player.
        /// </summary>
        public override GamePlayer DemoPlayer
        {
            get
            {
                if (_demoPlayer == null)
                {
                    _demoPlayer = new AIGamePlayer();
                }
                return _demoPlayer;
            }
        }
        public override float Zoom
        {
            get
            {
                return Camera.Zoom;
            }
        }
        public override BaseGameplayOverlayScreen<BirdVsDroneGame> GameplayScreen
        {
            get;
            protected set;
        }
        public override BaseGameOverScreen<BirdVsDroneGame> GameOverScreen
        {
            get;
            protected set;
        }
        public GameEntryScreen EntryScreenLocal
        {
            get;
            private set;
        }
        public override BaseEntryScreen<BirdVsDroneGame> EntryScreen
        {
            get;
            protected set;
        }
        public override BrimeLio.Games.BaseClasses.Portable.UI.Menus.BasePausedScreen<BirdVsDroneGame> PausedScreen
        {
            get;
            protected set;
        }

        public override BaseCharacterSelectScreen<BirdVsDroneGame> CharacterSelectScreen
        {
            get;
            protected set;
        }

        public override BrimeLio.Games.BaseClasses.Portable.UI.Menus.BaseHighScoresScreen<LocalHighScoreTable, LocalHighScore, BirdVsDroneGame> HighScoreScreen
        {
            get;
            protected set;
        }

        public override BrimeLio.Games.BaseClasses.Portable.UI.Menus.BaseStatisticsScreen<BirdVsDroneData, BirdVsDroneGame> StatisticsScreen
        {
            get;
            protected set;
        }

        public override BaseSettingsScreen<BirdVsDroneData, BirdVsDroneGame> SettingsScreen
        {
            get;
            protected set;
        }
        /// <summary>
        /// World size comes from the wrapping cloud map, so this can only be read after
        /// InitializeMapContentInBackground has created the map.
        /// </summary>
        public override Rectangle PixelWorldBoundary
        {
            get
            {
                return _cloudsNear.PixelBoundary;
            }
        }

        protected override Vector2 WorldGravity
        {
            get
            {
                return Constants.WORLD_GRAVITY;
            }
        }

        /// <summary>
        /// Phones and the MacOS build use a fixed 1080 by 1920 portrait buffer, the same reference
        /// size BaseZoom divides by. DirectX and the Android emulator use the window's current
        /// size, and any other platform throws NotSupportedException.
        /// </summary>
        protected override int PreferredBackBufferHeight
        {
            get
            {
                switch (Platform)
                {
                    case SupportedPlatform.Android:
                    case SupportedPlatform.MacOS:
                    case SupportedPlatform.Ios:
                        return 1920;
                    case SupportedPlatform.DirectX:
                    case SupportedPlatform.AndroidEmu:
                        return this.Window.ClientBounds.Height;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Width follows the same platform rule as the height above: 1080 on the fixed-size
        /// platforms, the window width on DirectX and the emulator.
        /// </summary>
        protected override int PreferredBackBufferWidth
        {
            get
            {
                switch (Platform)
                {
                    case SupportedPlatform.Android:
                    case SupportedPlatform.MacOS:
                    case SupportedPlatform.Ios:
                        return 1080;
                    case SupportedPlatform.DirectX:
                    case SupportedPlatform.AndroidEmu:
                        return this.Window.ClientBounds.Width;
                    default:
                        throw new NotSupportedException();
                }
            }
        }
        protected override DisplayOrientation SupportedOrientations { get; set; }

        /// <summary>
        /// These views filter PhysicalSprites by type each time they are enumerated, so they
        /// reflect sprites added or removed since the previous call.
        /// </summary>
        public IEnumerable<Bird> Ships
        {
            get
            {
                return PhysicalSprites.OfType<Bird>();
            }
        }

        public IEnumerable<Enemy> Aliens
        {
            get
            {
                return PhysicalSprites.OfType<Enemy>();
            }
        }

        public IEnumerable<AbilitySprite<PlayerCharacters, EnemyCharacters>> Bullets
        {
            get
            {
                return PhysicalSprites.OfType<AbilitySprite<PlayerCharacters, EnemyCharacters>>();
            }
        }

        public BirdVsDroneDataLoader GameDataLoader
        {
            get;
            private set;
        }

        public Crosshairs Crosshairs
        {
            get;
            protected set;
        }

        public override HumanGamePlayer HumanPlayer
        {
            get
            {
                if (_humanPlayer == null)
                {
                    _humanPlayer = new BirdVsDroneHumanGamePlayer(this);
                }
                return _humanPlayer;
            }
        }

        /// <summary>
        /// Null until the gameplay screen has been created, or when it is not a
        /// GamePlayOverlayScreen.
        /// </summary>
        protected GamePlayOverlayScreen GameplayScreenLocal
        {
            get
            {
                return GameplayScreen as GamePlayOverlayScreen;
            }
        }

        public int CurrentCoinTally
        {
            get;
            private set;
        }
        /// <summary>
        /// Updated in Update2 and drawn in DrawProdMode, so it sees every update and every frame.
        /// </summary>
        FramesPerSecondCounter _framesPerSecondCounter = new FramesPerSecondCounter();
        /// <summary>
        /// The flag makes the first DrawLoadingScreen call hide the banner ad and reveal the
        /// loading screen; Construct then sets up content, orientations and the save handler.
        /// </summary>
        public BirdVsDroneGame(SupportedPlatform platform, DeviceFormFactor formFactor, IDeviceInfo deviceInfo) : base(platform, formFactor, GameStateEnum.Running, deviceInfo, false)
        {
            _firstLoadingScreenDraw = true;
            Construct();
        }

        /// <summary>
        /// A target is allowed whenever the bird has any aggressive special ability; without one
        /// only bugs can be targeted. All returns true for an empty sequence, so a bird with no
        /// special abilities at all can target bugs only.
        /// </summary>
        public override bool IsTargetableEnemy(TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> enemy)
        {
            bool hasNoAggressiveAbility = PlayerShip.GetSpecialAbilities(PlayerShip).All(ab =>
            {
                return ab.IsAggressive == false;
            });

            bool enemyBug = enemy is Bug;
            if (hasNoAggressiveAbility && enemyBug)
            {
                return true;
            }
            else
            {
                if (hasNoAggressiveAbility == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Game-specific setup runs before base.Construct. The save handler creates a new data
        /// loader on every save and writes the current GameData as BirdVsDroneData.
        /// </summary>
        protected override void Construct()
        {
            PerformanceMonitor = new BirdVsDronePerformanceMonitor(this, "BvD");
            Content.RootDirectory = @"Content";
            SupportedOrientations = Constants.SUPPORTED_ORIENTATIONS;
            OnSaveGameData += async () =>
            {
                var dataLoader = new BirdVsDroneDataLoader();
                await dataLoader.SaveData(GameData as BirdVsDroneData);
            };

            base.Construct();
        }

        protected override Song GameMusic
        {
            get
            {
                return _gameMusic;
            }
        }

        public int BonusesThisGame
        {
            get;
            private set;
        }
        /// <summary>
        /// These factories are virtual so a derived game can substitute its own bird or enemy
        /// types; CreatePlayerShip, CreateBugs and the drone helpers call them instead of the
        /// static Create methods.
        /// </summary>
        protected virtual Bird NewPlayerShip(GameCharacter characterUsed)
        {
            return Bird.CreateBird(this, characterUsed);
        }
        protected virtual Enemy NewBug()
        {
            return Bug.CreateBug(this);
            
        }
        protected virtual Enemy NewDrone()
        {
            return Drone.CreateDrone(this);
        }

        /// <summary>
        /// Replays the tutorial only when Sunny exists and the stored XP has reached its unlock
        /// number; otherwise the call does nothing. StartGame resets the per-game state before the
        /// screen switch.
        /// </summary>
        protected override void ReplayTutorial(GameTime gameTime)
        {
            var sunny = PlayerCharacters.Sunny;
            if (sunny != null)
            {
                var bvddata = GameData as BirdVsDroneData;
                if (bvddata.XP >= sunny.UnlockNumber)
                {
                    StartGame(gameTime, sunny);
                    ShowScreen(0, gameTime);
                }
            }
        }

        /// <summary>
        /// Each boss is harder than the one before: the first gets difficulty 0.15, the second
        /// 0.30, the third 0.45. EndGame sets the count back to 0, so every game starts again at
        /// 0.15.
        /// </summary>
        protected virtual Enemy NewDroneBoss()
        {
            _droneBossesCreated++;
            float difficulty = 0.15f * _droneBossesCreated;
            return DroneBoss.CreateDroneBoss(this, _droneBossesCreated, difficulty);
        }

        /// <summary>
        /// Shows the loading character and a waiting popup, then asks the billing plugin to buy the
        /// premium product. Purchased or Restored results and an AlreadyOwned error go to
        /// OnGamePurchased; a null result, any other state and other errors go to
        /// OnGameNotPurchased. Both of those restore the entry screen. The finally block
        /// disconnects from billing whatever the outcome.
        /// </summary>
        protected override async Task PurchaseGame()
        {
            EntryScreen.Children.Add(_loadingScreen.LoadingScreenCharacterImage);
            EntryScreen.Panel.IsHidden = true;
            EntryScreen.AnimatePopupMessage("contacting store.\n    please wait...", 2500, Color.White);
            try
            {

                string productId = "bird_vs_drone_premium";

                var billing = Plugin.InAppBilling.CrossInAppBilling.Current;
                var connected = await billing.ConnectAsync();
                // When the connection fails, only the failure message is shown and neither
                // purchase callback runs.
                if (!connected)
                {
                    EntryScreen.AnimatePopupMessage("Couldn't connect to billing. Failed.", 2500, Color.Red);
                }
                else
                {
                    var purchase = await billing.PurchaseAsync(productId, Plugin.InAppBilling.Abstractions.ItemType.InAppPurchase, "noads");

                    //possibility that a null came through.
                    if (purchase == null)
                    {
                        await OnGameNotPurchased(false, null);
                    }
                    else
                    {
                        var id = purchase.Id;
                        var token = purchase.PurchaseToken;
                        var state = purchase.State;

                        if (state == Plugin.InAppBilling.Abstractions.PurchaseState.Purchased
                            || state == Plugin.InAppBilling.Abstractions.PurchaseState.Restored)
                        {
                            //purchased!
                            await OnGamePurchased();
                        }
                        else
                        {
                            await OnGameNotPurchased(false, purchase);
                        }
                    }
                }
            }
            catch (Plugin.InAppBilling.Abstractions.InAppBillingPurchaseException purchaseEx)
            {

                //Billing Exception handle this based on the type
                if (purchaseEx.PurchaseError == Plugin.InAppBilling.Abstractions.PurchaseError.AlreadyOwned)
                {
                    // An item the store reports as already owned counts as a successful purchase,
                    // so premium is applied again.
                    await OnGamePurchased();
                }
                else
                {
                    await OnGameNotPurchased(true, purchaseEx);
                }
            }
            catch (Exception ex)
            {
                //Something else has gone wrong
                var message = ex.Message;
                // The exception text is shown to the player before OnGameNotPurchased shows its
                // own popup.
                EntryScreen.AnimatePopupMessage(message, 2500, Color.Red);
                await OnGameNotPurchased(true, ex);
            }
            finally
            {
                //Disconnect, it is okay if we never connected
                await Plugin.InAppBilling.CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        private LoadingScreen _loadingScreen;
        /// <summary>
        /// Restores the entry screen, marks the data as purchased and saves it.
        /// ShouldDisplayInterstitial, the doubled coin value and the ending messages then see
        /// premium. The returned task is already complete.
        /// </summary>
        public override Task OnGamePurchased()
        {
            EntryScreen.Children.Remove(_loadingScreen.LoadingScreenCharacterImage);
            EntryScreen.Panel.IsHidden = false;
            EntryScreen.AnimatePopupMessage("game purchased!", 2500, Color.White);

            GameData.IsPurchased = true;
            EntryScreenLocal.UpdatePurchaseStatus();
            SaveGameData();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Both arguments are ignored; the player sees the same message whatever the cause.
        /// </summary>
        public override Task OnGameNotPurchased(bool wasError, object errorData)
        {
            EntryScreen.Children.Remove(_loadingScreen.LoadingScreenCharacterImage);
            EntryScreen.Panel.IsHidden = false;
            EntryScreen.AnimatePopupMessage("maybe next time?", 2500, Color.White);
            return Task.FromResult(true);
        }
        /// <summary>
        /// Only makes sure the player is signed in: read permission is requested when not signed
        /// in, then publish permission if it is still missing.
        /// </summary>
        async protected override void ShareHighScores()
        {
            if(GameNetworkProvider.IsSignedIntoGameNetwork != true)
            {
                await GameNetworkProvider.SignIntoGameNetworkWithReadPermission(true);
            }
            if (!GameNetworkProvider.HasPublishPermission)
            {
                await GameNetworkProvider.SignIntoGameNetworkWithPublishPermission(true);
            }
        }

        /// <summary>
        /// A single star is created on first use and kept only to play its sound effect.
        /// </summary>
        protected override void PlaySampleSfx()
        {
            if (_sampleCoinForSfx == null)
            {
                _sampleCoinForSfx = Star.CreateStar(this, 0, 1);
            }
            _sampleCoinForSfx.PlaySfx();
        }

        /// <summary>
        /// The current XP without bonuses is stored before the ad shows, so
        /// ShouldDisplayInterstitial waits a full interval from this point.
        /// </summary>
        protected override void DisplayInterstitial()
        {
            (GameData as BirdVsDroneData).LastInterstitialXP = (GameData as BirdVsDroneData).XPWithoutBonusXP;
            AdsProvider.PopupAd();
        }

        /// <summary>
        /// Premium players never get interstitials. Otherwise an ad is due only once XP without
        /// bonus XP is strictly greater than the last mark plus the interval: with a mark of 100
        /// and an interval of 50, 151 shows an ad but 150 does not. Bonus XP from rewarded videos
        /// does not count toward it.
        /// </summary>
        protected override bool ShouldDisplayInterstitial()
        {
            var data = GameData as BirdVsDroneData;
            bool shouldDisplayInterstitial;
            if (data.IsPurchased)
            {
                shouldDisplayInterstitial = false;
            }
            else if (data.LastInterstitialXP + Constants.ADS_XP_INTERVAL_BETWEEN_INTERSTITIALS < data.XPWithoutBonusXP)
            {
                shouldDisplayInterstitial = true;
            }
            else
            {
                shouldDisplayInterstitial = false;
            }
            return shouldDisplayInterstitial;
        }

        /// <summary>
        /// The frame counter and zoom run before the base update, even while content is still
        /// loading; everything after the ContentLoaded check needs the cloud map.
        /// </summary>
        protected override void Update2(GameTime gameTime)
        {
            _framesPerSecondCounter.Update(gameTime);
            ZoomBasedOnBirdVelocity();
            base.Update2(gameTime);
            if (ContentLoaded==false)
            {
                return;
            }
            _cloudsNear.Update(gameTime);
            // Captured on each update so the draw pass uses the regions that match the map's
            // latest camera position.
            _screenRegions= _cloudsNear.VisibleMapTileRegions;
            switch (GameState)
            {
                case GameStateEnum.Running:
                case GameStateEnum.Demo:
                case GameStateEnum.Ending:
                    // Score labels are set to white in every gameplay state, the demo included.
                    Color color = Color.White; ;
                    if(GameplayScreenLocal!=null)
                    {
                        GameplayScreenLocal.CurrentHighScoreLabel.Color = color;
                        GameplayScreenLocal.CurrentScoreLabel.Color = color;
                    }
                    if (GameState == GameStateEnum.Running || GameState == GameStateEnum.Ending)
                    {
                        // Timed score: every frame's elapsed milliseconds are added, and once the
                        // total reaches the delay one base increment is awarded and the total
                        // restarts at 0, dropping any overshoot. With a 1000 ms delay and 16 ms
                        // frames, the award comes on the 64th frame, at 1008 ms. A delay of 0
                        // turns timed scoring off.
                        if (ScoreIncrementDelayMS != 0 && _scoreIncrementDelay >= ScoreIncrementDelayMS)
                        {
                            CurrentScore = CurrentScore + ScoreBaseIncrement;
                            _scoreIncrementDelay = 0;
                        }
                        _scoreIncrementDelay += gameTime.ElapsedGameTime.Milliseconds;
                        if (GameplayScreen != null)
                        {
                            // The coin label is refreshed on every update from CurrentCoinTally.
                            GameplayScreen.CurrentCoinTally = this.CurrentCoinTally.ToString();
                        }
                        // Tutorial tips follow a fixed order: two sky taps, then two
                        // special-ability uses, then two targeted bugs eaten. Each stage shows its
                        // first prompt until the first action, then an encouragement until the
                        // second. Outside the tutorial the tip is cleared and hidden.
                        if (IsTutorial && GameplayScreen != null)
                        {
                            GameplayScreenLocal.PlayTip.IsHidden = false;
                            if (!IsEnoughSkyTapsForTutorial)
                            {
                                if (TutorialSkyTaps == 0)
                                {
                                    GameplayScreenLocal.AnimatePlayTip("tap the sky to fly in that direction.");
                                }
                                else
                                {
                                    GameplayScreenLocal.AnimatePlayTip("good! try again.");
                                }
                            }
                            else if (!IsEnoughSpecialAbilitiesForTutorial)
                            {
                                if (SpecialAbilitiesFiredForTutorial == 0)
                                {
                                    GameplayScreenLocal.AnimatePlayTip("tap the button for a burst of speed.");
                                }
                                else
                                {
                                    GameplayScreenLocal.AnimatePlayTip("great. one more time.");

                                }
                            }
                            else if (!IsEnoughBugsEatenForTutorial)
                            {
                                if (TargetedBugsEatenForTutorial == 0)
                                {
                                    GameplayScreenLocal.AnimatePlayTip("tap on bugs to target and catch them.");
                                }
                                else
                                {
                                    GameplayScreenLocal.AnimatePlayTip("yum! target one more and catch it.");
                                }
                            }
                            else
                            {
                                // After the three stages, the drone warning stays up while drones
                                // are allowed and fewer than three targeted bugs have been eaten.
                                // Once a third is eaten, or if drones aren't allowed yet (for
                                // example with a score under 20), the tutorial ends. The replay
                                // flag is then cleared so it does not start again.
                                if (IsOkayToStartAddingDronesToGame && TargetedBugsEatenForTutorial < 3)
                                {
                                    GameplayScreenLocal.AnimatePlayTip("watch out for the drones. good luck!");
                                }
                                else
                                {
                                    IsTutorial = false;
                                    GameData.ReplayTutorial = false;
                                    GameplayScreenLocal.PlayTip.Label = string.Empty;
                                    GameplayScreenLocal.PlayTip.IsHidden = true;
                                }
                            }
                        }
                        else
                        {
                            GameplayScreenLocal.PlayTip.Label = string.Empty;
                            GameplayScreenLocal.PlayTip.IsHidden = true;
                        }
                    }
                    // The camera is pushed ahead of the bird horizontally only: facing rotation 0
                    // gives +4.5, facing π gives -4.5, and straight up or down gives 0. The easing
                    // set in InitialiseCamera moves the actual offset toward this target.
                    Camera.PositionOffsetInWorldPixelsTarget = new Vector2((float)Math.Cos(PlayerShip.TargetRotation), 0) * 4.5f;
                    break;
            }
        }

        /// <summary>
        /// Sets the zoom target from how far the bird's speed is above its character's base speed,
        /// then lets GetUpdatedZoom move Camera.Zoom toward it. Example: base speed 10, speed 17
        /// and extra-zoom factor 1 give an increase of 7, 7 / 3.5 = 2, (10 + 2) / 10 = 1.2, so the
        /// target is BaseZoom / 1.2. Flying slower than base speed gives a factor below 1 and a
        /// target above BaseZoom; a stopped bird uses BaseZoom.
        /// </summary>
        private void ZoomBasedOnBirdVelocity()
        {
            // Nothing happens until a bird with a physics body and a camera both exist.
            if (PlayerShip == null || PlayerShip.PhysicalBody == null || Camera == null)
            {
                return;
            }
            var velocity = PlayerShip.PhysicalBody.LinearVelocity.Length();
            if (velocity > 0)
            {
                var birdchar = PlayerShip.Character as BirdCharacter;
                var birdSpeed = birdchar.BaseSpeed;
                var speedIncrease = (velocity - birdSpeed);
                var zoomIncrease = speedIncrease * birdchar.ExtraZoomFactorOnSpeedIncrease / (3.5f);
                var birdSpeedPlusIncrease = (birdSpeed + zoomIncrease);
                var factor = birdSpeedPlusIncrease / birdSpeed;
                TargetZoom = BaseZoom / factor;
            }
            else
            {
                TargetZoom = BaseZoom;
            }
            Camera.Zoom = GetUpdatedZoom();
        }

        /// <summary>
        /// Counts bugs eaten while they were the bird's current target during the tutorial;
        /// OnEnemyCollision raises it and EndGame clears it.
        /// </summary>
        private int TargetedBugsEatenForTutorial
        {
            get;
            set;
        }
 
        /// <summary>
        /// Tutorial counters are cleared first, then the game's results go to GameData. GameBeaten
        /// stays true once set, so a later loss keeps it. The base is always told the game was not
        /// beaten; then the boss count is reset, data is saved, every enemy, smoke and bullet is
        /// removed and the demo starts.
        /// </summary>
        protected override void EndGame(GameTime gameTime, bool beatGame = false)
        {
            TutorialSkyTaps = 0;
            SpecialAbilitiesFiredForTutorial = 0;
            TargetedBugsEatenForTutorial = 0;

            GameData.UpdateGameData(new BirdVsDroneDataUpdateValues()
            {
                Character = PlayerShip.Character.Id,
                CurrentScore = CurrentScore,
                GameLongestCombo = _thisGameLongestCombo,
                GameStartMS = GameStartMilliseconds,
                GameTime = gameTime,
                TotalTimePaused = TotalGamePauseTimeMS,
                CoinsCollected = CurrentCoinTally,
                ReplayTutorial = GameData.ReplayTutorial,
                GameBeaten = beatGame || (GameData as BirdVsDroneData).GameBeaten
            });
            base.EndGame(gameTime, false);
            _droneBossesCreated = 0;
            SaveGameData();
            SetInitialEnemyCounts(0, 0);
            StartDemo(gameTime);
        }

        /// <summary>
        /// The base start runs first. The new game id then makes pending popup chains from earlier
        /// games stop, and the per-game counters restart at 0. Enemies, smoke and bullets left from
        /// the demo are removed, and the bird is moved to a random point picked from the map
        /// boundary and its visible tile regions.
        /// </summary>
        protected override void StartGame(GameTime gameTime, GameCharacter playerCharacter)
        {
            base.StartGame(gameTime, playerCharacter);

            CurrentGameId = Guid.NewGuid();
            _runningSlow = false;
            LastBonus = 0;
            CurrentCoinTally = 0;
            BonusesThisGame = 0;
            _thisGameLongestCombo = 0;
            SetInitialEnemyCounts(0, 0);
            Camera.ConvertScreenToWorldPixel().Inflate(1.55f, 1.55f);

            var birdPoint =
            GetRandomPixelWorldPoint(_cloudsNear.PixelBoundary, _cloudsNear.VisibleMapTileRegions.Item1);
            PlayerShip.PhysicalBody.Position =
                ConvertUnits.ToSimUnits(birdPoint.ToVector2());
            // The gameplay overlay is built on the first real game and reused after that.
            if (GameplayScreen == null)
            {
                InitializeGameplayScreen();
            }
            GameState = GameStateEnum.Running;
        }

        /// <summary>
        /// A new id is issued here too, so ending or boss messages from the previous game stop when
        /// the demo begins.
        /// </summary>
        protected override void StartDemo(GameTime gameTime)
        {
            base.StartDemo(gameTime);
            CurrentGameId = Guid.NewGuid();
            _runningSlow = false;
            SetInitialEnemyCounts();
        }

        /// <summary>
        /// Once the tutorial is running it stays on until Update2 switches it off. A new one starts
        /// only on the update where the state has just moved from Demo to Running, for a first game
        /// or when a replay was requested. The replay flag is cleared at once, so a request is used
        /// a single time.
        /// </summary>
        protected override bool ShouldStartTutorial()
        {
            if (IsTutorial)
            {
                return true;
            }
            bool shouldStart = (GameData.IsFirstGame || GameData.ReplayTutorial) && GameState == GameStateEnum.Running && GameStateLastUpdate == GameStateEnum.Demo;
            if(shouldStart)
            {
                GameData.ReplayTutorial = false;
            }
            return shouldStart;
        }

        private void SetInitialEnemyCounts(int bugOverride = 0, int dronesToKeep = 0)
        {
            // Each query is copied with ToList before removal starts, so removing sprites does not
            // change the sequence being walked.
            var drones = PhysicalSprites.Where(s => s is Drone).ToList();
            // Drones at indices at or above dronesToKeep are removed, working backward, so the
            // first dronesToKeep drones are kept. All other enemy, smoke and bullet sprites are
            // always removed.
            for (int index = drones.Count() - 1; index >= dronesToKeep; index--)
            {
                RemovePhysicalSprite(drones[index]);
            }

            // Every drone boss is removed, whatever dronesToKeep is.
            var dbosses = PhysicalSprites.Where(s => s is DroneBoss).ToList();
            for (int index = dbosses.Count() - 1; index >= 0; index--)
            {
                RemovePhysicalSprite(dbosses[index]);
            }

            foreach (var bugSprite in PhysicalSprites.Where(s => s is Bug).ToList())
            {
                RemovePhysicalSprite(bugSprite);
            }
            var smokes = PhysicalSprites.Where(s => s is Smoke).ToList();
            for (int index = 0; index < smokes.Count(); index++)
            {
                RemovePhysicalSprite(smokes[index]);
            }

            var bullets = PhysicalSprites.Where(s => s is BulletAbilitySprite).ToList();
            for (int index = 0; index < bullets.Count(); index++)
            {
                RemovePhysicalSprite(bullets[index]);
            }
        }
        /// <summary>
        /// Called through the base on each update; it refreshes IsTutorial first, then tops up each
        /// enemy type. Bugs are added in a fixed batch of 35 whenever the count is below the
        /// minimum, not by the shortfall: with a minimum of 20 and 19 bugs present, the count jumps
        /// to 54. Drones and bosses are topped up by the exact shortfall.
        /// </summary>
        protected override void UpdateEnemyCounts(GameTime gameTime)
        {
            IsTutorial = ShouldStartTutorial();
            int currentBugCount = PhysicalSprites.Where(s => s is Bug).Count();
            int desiredBugMinimum = GetDesiredMinimumBugCount(gameTime);
            if (currentBugCount < desiredBugMinimum)
            {
                AddPhysicalSprites(CreateBugs(35, true));
            }

            int desiredDroneCount = GetDesiredDroneCount(gameTime);
            int desiredDroneBossCount = GetDesiredDroneBossCount(gameTime);
            // The query is lazy and is counted twice; plain drones are the total of drones and
            // bosses minus the bosses.
            var currentEnemies = PhysicalSprites.Where(s => s is Drone || s is DroneBoss);
            var currentDroneBosses = currentEnemies.Where(s => s is DroneBoss).Count();
            var currentDrones = currentEnemies.Count()-currentDroneBosses;            
            if (currentDrones < desiredDroneCount)
            {
                AddPhysicalSprites(CreateDrones(desiredDroneCount - currentDrones, true));
            }

            if (currentDroneBosses < desiredDroneBossCount)
            {
                // At most one boss is wanted, so while bosses are allowed a destroyed boss is
                // replaced on the next update. Each replacement goes through NewDroneBoss and
                // raises the boss count and difficulty.
                AddPhysicalSprites(CreateDroneBosses(desiredDroneBossCount - currentDroneBosses, true));
            }
        }

        /// <summary>
        /// BaseZoom is worked out from the window size, so a resize snaps the camera back to the
        /// new base zoom.
        /// </summary>
        protected override void Initialize()
        {
            if (this.Window != null)
            {
                this.Window.ClientSizeChanged += (s, e) =>
                {
                    if (Camera != null)
                        Camera.Zoom = BaseZoom;
                };
            }

            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Loads the sounds and music after the base content, then attaches the camera to the cloud
        /// map.
        /// </summary>
        protected override void LoadContentInBackground()
        {
            base.LoadContentInBackground();
            _explosion = Content.Load<SoundEffect>(@"Sounds/399303__dogfishkid__explosion-012");
            _gameMusic = Content.Load<Song>(@"Music/brahms_hungarian_dance_modified_nosilence");
            _cloudsNear.Camera = Camera;
        }
        /// <summary>
        /// The crosshairs read the bird's current target through a callback and are added to the
        /// physics sprites. DrawProdMode leaves them out of the normal sprite pass and draws them
        /// only when a target exists. The overlay gets score getters so it always shows live
        /// values.
        /// </summary>
        protected override void InitializeGameplayScreen()
        {
            Crosshairs = NewSpriteBaseHelper(new Crosshairs(this)
                {
                    GetTarget = () =>
                    {
                        return PlayerShip.TargetEnemy;
                    }
                },
                World) as Crosshairs;
            AddPhysicalSprite(Crosshairs);
            GameplayScreen = new GamePlayOverlayScreen(
                this,
                () =>
                {
                    return CurrentScore;
                },
                () =>
                {
                    return CurrentHighScore;
                }
                );
            UIControls.Add(GameplayScreen);
            base.InitializeGameplayScreen();
        }

        /// <summary>
        /// The screen gets getters instead of values, so it reads totals whenever it refreshes. The
        /// before values subtract this game's coin tally from the stored XP: XP 500 after a game
        /// with 40 coins shows 460 before and 500 after, with ranks and next-rank thresholds worked
        /// out for each. A rewarded bonus raises XP but not the tally, so a 20-point bonus moves
        /// both values up by 20.
        /// </summary>
        protected override void InitializeGameOverScreen()
        {
            var gameOverScreen =
                        new GameOverScreen(
                            game: this,
                            yourScore: () =>
                            {
                                return CurrentScore;
                            },
                            bestScore: () =>
                            {
                                return CurrentHighScore;
                            },
                            coinsEarnt: () =>
                            {
                                return CurrentCoinTally;
                            },
                            xpBefore: () =>
                            {
                                return (GameData as BirdVsDroneData).XP - CurrentCoinTally;
                            },
                            xpAfter: () =>
                            {
                                return (GameData as BirdVsDroneData).XP;
                            },
                            rankBefore: () =>
                            {
                                return Rank.GetRankForXP((GameData as BirdVsDroneData).XP - CurrentCoinTally).Title;
                            },
                            rankAfter: () =>
                            {
                                return Rank.GetRankForXP((GameData as BirdVsDroneData).XP).Title;
                            },
                            nextLevelUpBefore: () =>
                            {
                                return Rank.NextRankForXP((GameData as BirdVsDroneData).XP - CurrentCoinTally).XPRequired;
                            },
                            nextLevelUpAfter: () =>
                            {
                                return Rank.NextRankForXP((GameData as BirdVsDroneData).XP).XPRequired;
                            },
                            bonusesEarnt: () =>
                            {
                                return BonusesThisGame;
                            }
                            );
            GameOverScreen = gameOverScreen;
            UIControls.Add(GameOverScreen);

            // The free-coins button plays a rewarded video through the handler below.
            gameOverScreen.FreeCoinsButton.OnClick+=gameOverScreen_FreeCoinsButton_OnClick;
            base.InitializeGameOverScreen();
        }

        /// <summary>
        /// While a rewarded video is still loading, the player is asked to try again. Otherwise the
        /// reward callback adds a random 15 to 35 to both BonusXP and XP, since Next excludes its
        /// upper bound. It records the amount as LastBonus and in BonusesThisGame, then saves. The
        /// second callback refreshes the game over screen so the new XP shows.
        /// </summary>
        private void gameOverScreen_FreeCoinsButton_OnClick(GameTime arg1, InputEvent arg2)
        {
            GameOverScreen gameOverScreen = GameOverScreen as GameOverScreen;
            if (AdsProvider.IsRewardedVideoAdLoading == AdLoadingStateOptions.Loading)
            {
                GameOverScreen.AnimatePopupMessage(
                    "A new video is loading. Please try again.",
                    2500, Color.White
                    );
            }
            else
            {
                AdsProvider.ShowRewardedVideoAd
                (
                    (qty, type) =>
                    {
                        var bonusAmount = _randomGenerator.Next(15, 36);
                        (GameData as BirdVsDroneData).BonusXP += bonusAmount;
                        (GameData as BirdVsDroneData).XP += bonusAmount;
                        LastBonus = bonusAmount;
                        BonusesThisGame += bonusAmount;
                        SaveGameData();
                    },
                    () =>
                    {
                        gameOverScreen.Refresh(true);
                    }
                 );
            }
        }

        /// <summary>
        /// The entry screen reads XP through a callback, and its statistics button opens the
        /// statistics screen.
        /// </summary>
        protected override void InitializeEntryScreen()
        {
            EntryScreenLocal = new GameEntryScreen(
                this,
                () =>
                {
                    return (GameData as BirdVsDroneData).XP;
                });
            EntryScreen = EntryScreenLocal;
            UIControls.Add(EntryScreen);
            EntryScreenLocal.StatisticsButton.OnClick += (gameTime, input) => ShowScreen(ScreenTypeEnum.Statistics, gameTime);
            base.InitializeEntryScreen();
            // Shown once the base has added its buttons, so they are shown with it.
            EntryScreen.IsHidden = false;
        }

        /// <summary>
        /// Each character button starts a game with its bird only if that bird is unlocked; a
        /// locked bird's button does nothing here. Each handler captures its own button, because a
        /// C# foreach variable is fresh on every iteration.
        /// </summary>
        protected override void InitializeCharacterSelectScreen()
        {
            var charScreen = new CharacterSelectScreen(
                this,
                () =>
                {
                    return (GameData as BirdVsDroneData).XP;
                });
            CharacterSelectScreen = charScreen;
            UIControls.Add(charScreen);
            foreach(var character in charScreen.CharacterButtons)
            {
                character.OnClick = (gameTime, inputEvent) =>
                {
                    if(character.IsUnlocked(character.Bird))
                    {
                        StartGame(gameTime, character.Bird);
                        ShowScreen(0, gameTime);
                    }
                };
            }
            base.InitializeCharacterSelectScreen();
        }

        /// <summary>
        /// Each screen is built, added to UIControls so DrawProdMode draws it when it isn't hidden,
        /// and then passed on to the base initialiser. High scores are read through a callback so
        /// the screen shows the current list.
        /// </summary>
        protected override void InitializeHighScoreScreen()
        {
            HighScoreScreen = new LocalHighScoreScreen(
                this,
                () =>
                {
                    return GameData.LocalHighScores;
                }
                );
            UIControls.Add(HighScoreScreen);
            base.InitializeHighScoreScreen();
        }

        protected override void InitializePausedScreen()
        {
            PausedScreen = new GamePausedScreen(
                this
            );
            UIControls.Add(PausedScreen);
            base.InitializePausedScreen();
        }

        /// <summary>
        /// The statistics screen is given the data object directly; UpdateStatisticsScreenValues
        /// later pushes it again through UpdateValues.
        /// </summary>
        protected override void InitializeStatisticsScreen()
        {
            StatisticsScreen = new StatisticsScreen(
                this,
                GameData as BirdVsDroneData
            );
            UIControls.Add(StatisticsScreen);
            base.InitializeStatisticsScreen();
        }

        protected override void InitializeSettingsScreen()
        {
            SettingsScreen = new SettingsScreen(
                this
            );
            UIControls.Add(SettingsScreen);
            base.InitializeSettingsScreen();
        }
        
        /// <summary>
        /// Cycles the saved progress through three levels. With no XP it sets XP and BonusXP to
        /// Minnie's rank requirement and ten hours played. At or above Merlin's requirement it sets
        /// XP, BonusXP and time played to zero. Anything in between jumps to Merlin's requirement
        /// with ten hours. Each branch first records an empty game for the current character and
        /// resets the interstitial mark, and the result is saved.
        /// </summary>
        private void settingsScreen_DeleteDataButton_OnClick(GameTime gameTime, InputEvent arg2)
        {
            var data = GameData as BirdVsDroneData;
            if(data.XP == 0)
            {
                data.UpdateGameData(new BirdVsDroneDataUpdateValues()
                {
                    Character = PlayerShip.Character.Id,
                    CurrentScore = 0,
                    GameLongestCombo = 0,
                    GameStartMS = 0,
                    GameTime = gameTime,
                    TotalTimePaused = 0,
                    CoinsCollected = 0
                });
                // Rank requirements are looked up by the character's id.
                data.XP = Rank.AllRanks[PlayerCharacters.Minnie.Id].XPRequired;
                data.BonusXP = Rank.AllRanks[PlayerCharacters.Minnie.Id].XPRequired;
                data.LastInterstitialXP = 0;
                data.TotalTimePlayed = TimeSpan.FromHours(10);
            }
            else if(data.XP >= Rank.AllRanks[PlayerCharacters.Merlin.Id].XPRequired)
            {
                data.UpdateGameData(new BirdVsDroneDataUpdateValues()
                {
                    Character = PlayerShip.Character.Id,
                    CurrentScore = 0,
                    GameLongestCombo = 0,
                    GameStartMS = 0,
                    GameTime = gameTime,
                    TotalTimePaused = 0,
                    CoinsCollected = 0
                });
                data.XP = 0;
                data.BonusXP = 0;
                data.LastInterstitialXP = 0;
                data.TotalTimePlayed = TimeSpan.Zero;
            }
            else
            {
                data.UpdateGameData(new BirdVsDroneDataUpdateValues()
                {
                    Character = PlayerShip.Character.Id,
                    CurrentScore = 0,
                    GameLongestCombo = 0,
                    GameStartMS = 0,
                    GameTime = gameTime,
                    TotalTimePaused = 0,
                    CoinsCollected = 0
                });
                data.XP = Rank.AllRanks[PlayerCharacters.Merlin.Id].XPRequired;
                data.BonusXP = Rank.AllRanks[PlayerCharacters.Merlin.Id].XPRequired;
                data.LastInterstitialXP = 0;
                data.TotalTimePlayed = TimeSpan.FromHours(10);
            }
            SaveGameData();
        }

        public override bool SpecialAbilityFired(float healthCost, GameTime gameTime)
        {
            var fired = false;
            if(fired && healthCost!=0)
            {
                MessageSprite scorePoints = NewSpriteBaseHelper(
                    ScorePointsMessage.CreateScorePointsMessage(true, String.Format("-{0}", (int)healthCost), NormalFont, Color.Red, 1000), World) as MessageSprite;
                scorePoints.PhysicalBody.Position = PlayerShip.PhysicalBody.Position;

                AddPhysicalSprite(scorePoints);
            }
            
            return fired;
        }

        /// <summary>
        /// Loads every texture listed in Constants.Content in advance; ContentManager caches loaded
        /// assets, so later loads of the same paths return the cached textures.
        /// </summary>
        protected override void LoadSpriteContentInBackground()
        {
            foreach (string contentPath in Constants.Content)
            {
                Content.Load<Texture2D>(contentPath);
            }

        }

        protected override void UpdateLoadingScreen(GameTime gameTime)
        {
            _loadingScreen.Update(gameTime);
        }

        /// <summary>
        /// Only the two fonts the loading screen needs are loaded here; the camera is set to base
        /// zoom at distance 6 for the loading screen's pass.
        /// </summary>
        protected override void LoadLoadingScreenContent()
        {
            Camera.Zoom = BaseZoom;
            Camera.SetDistanceFromCamera(6.0f);

            HeadingFont = Content.Load<SpriteFont>(@"Fonts/HeadingFont");
            PlayTipFont = Content.Load<SpriteFont>(@"Fonts/PlayTip");
            _loadingScreen = new LoadingScreen(this, HeadingFont, PlayTipFont);
        }
        bool _firstLoadingScreenDraw;
        /// <summary>
        /// On the first draw the banner ad is hidden and the loading screen shown. Once game data
        /// is loaded, a play tip is picked a single time, rotating by load count: with 5 tips and
        /// TimesLoaded at 7, the tip at index 2 is shown and the count becomes 8.
        /// </summary>
        protected override void DrawLoadingScreen(GameTime gameTime)
        {
            if (_firstLoadingScreenDraw)
            {
                AdsProvider.ShowBannerAd = false;
                _firstLoadingScreenDraw = false;
                _loadingScreen.IsHidden = false;
            }

            if (IsGameDataLoaded && _loadingScreen.PlayTip == null)
            {
                var playTipsCount = Constants.PlayTips.Length;
                var data = GameData as BirdVsDroneData;
                var playTip = Constants.PlayTips[data.TimesLoaded % playTipsCount];
                _loadingScreen.PlayTip = playTip;
                data.TimesLoaded++;
            }

            GraphicsManager.GraphicsDevice.Clear(Color.DeepSkyBlue);    
            SpriteBatch.Begin(SpriteSortMode.Deferred,
            BlendState.AlphaBlend, null, null, null, null, Camera.View);
            _loadingScreen.Draw(SpriteBatch);
            SpriteBatch.End();
        }
        /// <summary>
        /// This check looks only at total game time: it returns false once more than 4000 ms have
        /// passed.
        /// </summary>
        protected override bool StillShowLoadingScreen(GameTime gameTime)
        {
            if(gameTime.TotalGameTime.TotalMilliseconds > 4000)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws in two passes. The world pass uses the current camera zoom: sprites other than the
        /// crosshairs, then the crosshairs over the bird's target, then the cloud tiles. In
        /// Deferred mode later draws land on top, so the half-transparent clouds cover the sprites.
        /// The UI pass switches to BaseZoom at distance 1.0 so controls keep a fixed scale, and the
        /// world zoom is restored afterwards.
        /// </summary>
        protected override void DrawProdMode(GameTime gameTime)
        {
            _framesPerSecondCounter.Draw(gameTime);
            GraphicsManager.GraphicsDevice.Clear(Color.DeepSkyBlue);
            // After 500 updates of a running game, a single frame longer than 40 ms sets
            // _runningSlow, and it stays set until the next game or demo starts.
            if(UpdateCountThisGame > 500 && !_runningSlow && GameState == GameStateEnum.Running)
            {
                if(gameTime.ElapsedGameTime.TotalMilliseconds > 40)
                {
                    _runningSlow = true;
                }
            }
            var allSprites = PhysicalSprites.Where(p => p.GetType() != typeof(Crosshairs)).ToList();
            DrawSun();
            SpriteBatch.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, Camera.View);
            // While running slow, every physical body is disabled before drawing, which takes it
            // out of the physics simulation.
            if (_runningSlow)
            {
                foreach (var sprite in PhysicalSprites)
                {
                    sprite.PhysicalBody.Enabled = false;
                }
            }
            DrawSprites(SpriteBatch, allSprites.ToList(), _screenRegions);
            if(PlayerShip.TargetEnemy != null)
            {
                // The crosshairs are placed at the target's wrapped pixel position.
                Crosshairs.PixelWorldPosition = PlayerShip.TargetEnemy.GetWrappedPixelWorldPosition();
                Crosshairs.Draw(SpriteBatch);
            }

            _cloudsNear.DrawVisibleMapTiles(_screenRegions.Item1, true);
            SpriteBatch.End();
            var zoom = Camera.Zoom;
            Camera.Zoom = BaseZoom;
            Camera.SetDistanceFromCamera(1.0f);
            SpriteBatch.Begin(SpriteSortMode.Deferred,
                BlendState.AlphaBlend, null, null, null, null, Camera.View);
            foreach (var control in UIControls.Where(c => !c.IsHidden))
            {
                control.Draw(SpriteBatch);
            }
            SpriteBatch.End();
            Camera.Zoom = zoom;
        }

        private void DrawSun()
        {
        }

        protected override void LoadFontContentInBackground()
        {
            NormalFont = Content.Load<SpriteFont>(@"Fonts/NormalFont");
            SubheadingFont = Content.Load<SpriteFont>(@"Fonts/SubheadingFont");
            HeadingFont = Content.Load<SpriteFont>(@"Fonts/HeadingFont");
            TitleFont = Content.Load<SpriteFont>(@"Fonts/TitleFont");
            TitleFontDrone = Content.Load<SpriteFont>(@"Fonts/TitleFontDrone");
            SuperTitleFont = Content.Load<SpriteFont>(@"Fonts/SuperTitleFont");
        }

        /// <summary>
        /// The cloud map is 5 by 5 tiles at scale 1, wraps at its limits and is tinted white at
        /// half opacity; GetSkyTileNear supplies each tile's texture and GetTileScale its scale.
        /// </summary>
        protected override void InitializeMapContentInBackground()
        {
            _cloudsNear = new Map(this, MAP_TILES_ACROSS, MAP_TILES_DOWN, 1f, GetSkyTileNear, GetTileScale, MapLimitsBehaviourEnum.Wrap, SpriteEffects.None, Color.White * 0.5f);
            _cloudsNear.SpriteBatch = SpriteBatch;
        }

        /// <summary>
        /// The texture choice ignores the tile coordinates and is random on each call, weighted so
        /// that near_sky3 comes up 3 times in 11 and each other option 2 in 11.
        /// </summary>
        private Texture2D GetSkyTileNear(int x, int y)
        {
            WeightedStringOption[] options = new WeightedStringOption[]
            {
                new WeightedStringOption()
                {
                    Message = "near_sky0",
                    Weight=2
                },
                new WeightedStringOption()
                {
                    Message = "near_sky1",
                    Weight=2
                },
                new WeightedStringOption()
                {
                    Message = "near_sky2",
                    Weight=2
                },
                new WeightedStringOption()
                {
                    Message = "near_sky3",
                    Weight=3
                },
                new WeightedStringOption()
                {
                    Message = "near_sky4",
                    Weight=2
                },

            };
            return GetRandomTile(
                @"Backgrounds/Sky/Near",
                options);
        }

        /// <summary>
        /// Same weighted choice with equal weights, so each of the five textures comes up 1 time in
        /// 5; the FarAway version below picks each of its three 1 time in 3.
        /// </summary>
        private Texture2D GetSkyTileMedium(int x, int y)
        {
            WeightedStringOption[] options = new WeightedStringOption[]
            {
                new WeightedStringOption()
                {
                    Message = "sky0",
                    Weight=1
                },
                new WeightedStringOption()
                {
                    Message = "sky1",
                    Weight=1
                },
                new WeightedStringOption()
                {
                    Message = "sky2",
                    Weight=1
                },
                new WeightedStringOption()
                {
                    Message = "sky3",
                    Weight=1
                },
                new WeightedStringOption()
                {
                    Message = "sky4",
                    Weight=1
                },

            };
            return GetRandomTile(
                @"Backgrounds/Sky",
                options);
        }
        private Texture2D GetSkyTileFarAway(int x, int y)
        {
            WeightedStringOption[] options = new WeightedStringOption[]
            {
                new WeightedStringOption()
                {
                    Message = "far_sky0",
                    Weight=1
                },
                new WeightedStringOption()
                {
                    Message = "far_sky1",
                    Weight=1
                },
                new WeightedStringOption()
                {
                    Message = "far_sky2",
                    Weight=1
                }

            };
            return GetRandomTile(
                @"Backgrounds/Sky/FarAway",
                options);
        }
        /// <summary>
        /// Sum of all weights, used as the exclusive upper bound of the random index. An empty
        /// array or all-zero weights gives 0; Next(0, 0) returns 0, and GetWeightedOption then
        /// throws.
        /// </summary>
        private int GetWeightCount(WeightedStringOption[] options)
        {
           int weightCount = 0;
           foreach(var option in options)
            {
                weightCount += option.Weight;
            }
            return weightCount;
        }

        private string GetWeightedOption(int index, WeightedStringOption[] options)
        {
            int rangeTop = 0;
            foreach(var option in options)
            {
                rangeTop += option.Weight;
                // Weight ranges are cumulative and exclude their top. With weights 2,2,2,3,2 (total
                // 11), index 0–1 picks the first option, 2–3 the second, and 9–10 the last.
                if(index < rangeTop)
                {
                    return option.Message;
                }
            }
            // This is only reached if index reaches the weight total, which GetRandomTile's range
            // prevents.
            throw new IndexOutOfRangeException();
        }

        Texture2D GetRandomTile(string path, WeightedStringOption[] weightedOptions)
        {
            // Next(0, total) yields 0..total-1, one outcome for each unit of weight. For the near
            // sky the first option gets 2 of 11 draws.
            int index = _randomGenerator.Next(0, GetWeightCount(weightedOptions));
            string tile = GetWeightedOption(index, weightedOptions);
            return Content.Load<Texture2D>(String.Format("{0}/{1}", path, tile));
        }
        /// <summary>
        /// Every tile is drawn at full scale.
        /// </summary>
        private float GetTileScale(int x, int y)
        {
            return 1.0f;
        }

        /// <summary>
        /// The camera starts at base zoom with an offset of (0, -20), and follows the bird's
        /// position but not its rotation. The offset easing moves 1/15 of the remaining gap per
        /// call: from 0 toward a target of 15 it goes to 1, then about 1.93, closing in without
        /// overshooting.
        /// </summary>
        protected override void InitialiseCamera(SpriteBase trackingSprite)
        {        
            Camera.Zoom = BaseZoom;
            Camera.PositionOffsetInWorldPixels = new Vector2(0, -20);
            Camera.GetUpdatedPositionOffsetInWorldPixels = (currentOffset, targetOffset) =>
            {
                var moveBy = (targetOffset - currentOffset) / 15.0f;
                return currentOffset + moveBy;
            };
            Camera.TrackingBody = trackingSprite.PhysicalBody;
            Camera.EnablePositionTracking = true;
            Camera.EnableRotationTracking = false;
        }

        /// <summary>
        /// Fits the zoom to the window against the 1080 by 1920 reference, using the smaller ratio
        /// so both dimensions fit. At 1080 by 1920 this gives 0.775 × 0.92 × 1.2 ≈ 0.856; a 540 by
        /// 1920 window halves it to about 0.428.
        /// </summary>
        protected override float BaseZoom
        {
            get
            {
                var heightRatio = Window.ClientBounds.Height / 1920f;
                var widthRatio = Window.ClientBounds.Width / 1080f;
                return Math.Min(heightRatio, widthRatio) * 0.775f * 0.92f * 1.2f;
            }
        }

        /// <summary>
        /// Replaces any existing bird: the old ship's player link is cleared and the old ship is
        /// removed from the sprites. The new bird starts at the world origin rotated by -π/2, gets
        /// the given player and character, and becomes the camera's tracked body.
        /// </summary>
        protected override TextureSpriteBase<GameCharacters<GameCharacter>, GameCharacters<GameCharacter>> CreatePlayerShip(
            GameCharacter characterUsed,
            GamePlayer player
        )
        {
            var playerShip = NewSpriteBaseHelper(NewPlayerShip(characterUsed), World) as Bird;
            if (PlayerShip != null)
            {
                playerShip.Player = PlayerShip.Player;
                PlayerShip.Player = null;
                if (PhysicalSprites.Contains(PlayerShip))
                {
                    RemovePhysicalSprite(PlayerShip);
                }
            }
            playerShip.PixelWorldPosition = Vector2.Zero;
            playerShip.Rotation = -((float)Math.PI / 2.0f);
            playerShip.Player = player;
            playerShip.Game = this;
            playerShip.Character = characterUsed;
            AddPhysicalSprite(playerShip);
            if (Camera != null)
            {
                Camera.TrackingBody = playerShip.PhysicalBody;
            }

            return playerShip;
        }

        /// <summary>
        /// Each bug gets its own AI player and a random position picked from the map boundary and
        /// visible tile regions. The list is returned for the caller to add; nothing is added to
        /// the world here.
        /// </summary>
        private List<Bug> CreateBugs(int howMany = 40, bool outsideOfDisplay = false)
        {
            List<Bug> bugs = new List<Bug>();

            Rectangle outsideWorldBounds = new Rectangle();

            if (outsideOfDisplay)
            {
                outsideWorldBounds = Camera.ConvertScreenToWorldPixel();
                outsideWorldBounds.Inflate(1.75f, 1.75f);
            }

            for (int i = 0; i < howMany; i++)
            {
                Bug bug = NewSpriteBaseHelper(
                    NewBug(),
                    World) as Bug;
                Point point = GetRandomPixelWorldPoint(_cloudsNear.PixelBoundary, _cloudsNear.VisibleMapTileRegions.Item1);

                bug.PhysicalBody.Position = ConvertUnits.ToSimUnits(point.ToVector2());
                bug.Player = new AIGamePlayer();
                bugs.Add(bug);
            }
            return bugs;
        }

        private List<Drone> CreateDrones(int howMany = 7, bool outsideOfDisplay = false)
        {
            return CreateEnemiesImplementation<Drone>(howMany, NewDrone, outsideOfDisplay);
        }
        private List<DroneBoss> CreateDroneBosses(int howMany = 1, bool outsideOfDisplay = false)
        {
            return CreateEnemiesImplementation<DroneBoss>(howMany, NewDroneBoss, outsideOfDisplay);
        }
        /// <summary>
        /// Shared builder for drones and bosses. The factory is called once per enemy, so each
        /// NewDroneBoss call here also counts a new boss. Positions and AI players are assigned the
        /// same way as for bugs.
        /// </summary>
        private List<D> CreateEnemiesImplementation<D>(int howMany, Func<Enemy> createFunc, bool outsideOfDisplay = false) where D : Enemy
        {
            List<D> enemies = new List<D>();

            Rectangle outsideWorldBounds = new Rectangle();

            if (outsideOfDisplay)
            {
                outsideWorldBounds = Camera.ConvertScreenToWorldPixel();
                outsideWorldBounds.Inflate(1.75f, 1.75f);
            }

            for (int i = 0; i < howMany; i++)
            {
                Enemy enemy = NewSpriteBaseHelper(
                    createFunc.Invoke(),
                    World) as Enemy;
                Point point = GetRandomPixelWorldPoint(_cloudsNear.PixelBoundary, _cloudsNear.VisibleMapTileRegions.Item1);

                enemy.PhysicalBody.Position =
                    ConvertUnits.ToSimUnits(point.ToVector2());
                enemy.Player = new AIGamePlayer();
                enemies.Add(enemy as D);
            }
            return enemies;
        }
        /// <summary>
        /// Kills reported through the base go through the collision path with a zero health effect,
        /// so they score when the source is the bird or one of its shots.
        /// </summary>
        public override void EnemyKilled(TextureSprite enemySprite, TextureSprite sourceOfDeath)
        {
            OnEnemyCollision(sourceOfDeath, enemySprite as Enemy, 0);
        }
        /// <summary>
        /// Routes a contact, by the source's and target's physics categories and types, into an
        /// explosion, camera shake, health change, tutorial progress and, for the player's hits,
        /// score and coins. Any explosion is chosen first and only placed at the target at the end.
        /// </summary>
        internal void OnEnemyCollision(TextureSprite source, SpriteBase target, float healthEffect)
        {
            // Physics categories: the bird, the bird's shots, bugs and drones (enemy sprites), and
            // the boss's shots (enemy fire).
            bool sourceIsBird = source.PhysicalCategory == Constants.PhysicalCategories.FriendlySprite;
            bool sourceIsBirdShot = source.PhysicalCategory == Constants.PhysicalCategories.FriendlyFire;
            bool sourceIsEnemy = source.PhysicalCategory == Constants.PhysicalCategories.EnemySprite && (source is Drone || source is DroneBoss);
            bool targetIsBug = target.PhysicalCategory == Constants.PhysicalCategories.EnemySprite && target is Bug;
            bool targetIsDrone = target.PhysicalCategory == Constants.PhysicalCategories.EnemySprite && (target is Drone || target is DroneBoss);
            bool targetIsEnemyShot = target.PhysicalCategory == Constants.PhysicalCategories.EnemyFire;

            ExplosionBase explosion = null;
            if(sourceIsBird)
            {
                // A bird flying into a bug eats it with a tiny explosion and no sound played here;
                // it counts for the tutorial only when that bug was the bird's target.
                if(targetIsBug)
                {
                    if(IsTutorial && (source as Bird).TargetEnemy == target)
                    {
                        TargetedBugsEatenForTutorial++;
                    }
                    explosion = TinyExplosion.CreateTinyExplosion(this);
                }
                else
                {
                    // A bird colliding with a drone or boss has the health effect applied directly
                    // and gets a full camera shake, with no explosion.
                    if (targetIsDrone)
                    {
                        PlayerShip.CurrentHealthPercent += healthEffect;
                        Camera.Trauma += 1f;
                    }
                }
            }
            else if(sourceIsEnemy || sourceIsBirdShot)
            {
                // A bug hit by a drone or by a bird shot gets a small explosion; only the bird's
                // shot plays the sound and shakes the camera.
                if (targetIsBug)
                {
                    explosion = SmallExplosion.CreateSmallExplosion(
                        this, 
                        150f
                    );
                    if(sourceIsBirdShot)
                    {
                        Camera.Trauma += 0.35f;
                        explosion.PlaySound();
                    }
                }
                else if (targetIsDrone)
                {
                    // Destroying a boss always makes a large explosion and calls OnBossDestroyed.
                    // The final boss ends the game through GameBeaten; any other boss starts a
                    // three-step popup chain.
                    var droneBoss = target as DroneBoss;
                    if(droneBoss!=null)
                    {
                        explosion = LargeExplosion.CreateLargeExplosion(this);
                        OnBossDestroyed();
                        Camera.Trauma += 1f;
                        explosion.PlaySound();
                        // The game id is captured so each later popup step checks it and stops if
                        // a new game or demo has started in the meantime.
                        var gameId = CurrentGameId;
                        if((droneBoss.EnemyCharacter as DroneBossEnemy).IsFinalBoss)
                        {
                            GameBeaten();
                        }
                        else
                        {
                            GameplayScreen.AnimatePopupMessage("boss destroyed!!!", 2500, Color.White, () =>
                            {
                                if (CurrentGameId != gameId)
                                {
                                    return;
                                }
                                GameplayScreen.AnimatePopupMessage("but...", 1500f, Color.White, () =>
                                {
                                    if (CurrentGameId != gameId)
                                    {
                                        return;
                                    }
                                    GameplayScreen.AnimatePopupMessage("... a new boss enters!", 2500, Color.White);
                                });
                            });
                        }
                    }
                    else
                    {
                        explosion = LargeExplosion.CreateLargeExplosion(this);
                        Camera.Trauma += 0.5f;
                        explosion.PlaySound();
                    }
                }
            }

            if (GameState == GameStateEnum.Running || GameState == GameStateEnum.Ending)
            {
                // Points and coins are awarded only when the bird or one of its shots
                // destroys a target with non-negative health effect. Drone hits on the bird
                // (negative effect) award nothing. Premium doubles the coin count.
                if (healthEffect >= 0 && (sourceIsBird || sourceIsBirdShot))
                {
                    var enemy = target as Enemy;
                    CurrentScore = CurrentScore + enemy.PointsWhenKilled;
                    // Premium doubles the coins. One star is spawned at the source's position for
                    // each coin, given its index and the total, and the tally rises by one per
                    // star. A target worth 3 coins gives 6 stars and a tally of 6 for premium, 3
                    // otherwise.
                    var coinValue = enemy.CoinValue * (GameData.IsPurchased ? 2 : 1);
                    for (int index = 0; index < coinValue; index++)
                    {
                        Star star = NewSpriteBaseHelper(
                            Star.CreateStar(this, index, coinValue), World) as Star;
                        star.PhysicalBody.Position = source.PhysicalBody.Position;
                        star.DrawIndex = 50;
                        AddPhysicalSprite(star);
                        CurrentCoinTally++;
                    }
                    // The boss is tested first, so it gets the heading font; plain drones use the
                    // subheading font and everything else the normal font. The points text appears
                    // at the target in the bird's primary color, with a higher draw index than the
                    // stars.
                    var font = target is DroneBoss ? HeadingFont : target is Drone ? SubheadingFont : NormalFont;
                    MessageSprite scorePoints = NewSpriteBaseHelper(
                        ScorePointsMessage.CreateScorePointsMessage(true, String.Format("{0:n0}pts", enemy.PointsWhenKilled), font, (PlayerShip as Bird).BirdCharacter.PrimaryColor, 1500), World) as MessageSprite;
                    scorePoints.PhysicalBody.Position = target.PhysicalBody.Position;
                    scorePoints.DrawIndex = 200;

                    AddPhysicalSprite(scorePoints);
                }
                else if (healthEffect < 0 && sourceIsBird && targetIsEnemyShot)
                {
                    // A bird running into enemy fire with a negative effect loses that much health
                    // and gets a large explosion with sound.
                    PlayerShip.CurrentHealthPercent += healthEffect;
                    explosion = LargeExplosion.CreateLargeExplosion(this);
                    explosion.PlaySound();
                }
            }
            if (explosion != null)
            {
                explosion = NewSpriteBaseHelper(explosion, World) as ExplosionBase;
                // The explosion is placed at the target's pixel position, not the source's.
                explosion.PixelWorldPosition = target.PixelWorldPosition;
                AddPhysicalSprite(explosion);
            }
        }

        /// <summary>
        /// Switches to Ending, which stops new drones and bosses while the timed score keeps
        /// running, then clears the plain drones and starts the credits.
        /// </summary>
        private void GameBeaten()
        {
            GameState = GameStateEnum.Ending;
            var drones = PhysicalSprites.OfType<Drone>().ToList();
            foreach (var drone in drones)
            {
                // Only plain drones are cleared. GetDesiredDroneCount returns 0 in the Ending
                // state, so none respawn during the credits.
                RemovePhysicalSprite(drone, BaseClasses.Portable.Sprites.SpriteBase.SpriteRemovedReason.Unknown);
            }
            StartEndingSequence();
        }

        private void StartEndingSequence()
        {
            PlayEndingMessage(0, CurrentGameId);
        }

        /// <summary>
        /// The credits list, rebuilt from the current premium status on each PlayEndingMessage
        /// call.
        /// </summary>
        List<string> _endingMessages;
        /// <summary>
        /// Builds the ending messages in display order, 21 in all. The two lines after the opening
        /// pair depend on premium status; the rest are the same for every player.
        /// </summary>
        private void LoadEndingMessages()
        {
            bool isPremium = (GameData as BirdVsDroneData).IsPurchased;
            _endingMessages = new List<string>();
            _endingMessages.Add("you did it!");
            _endingMessages.Add("the sky is yours!");
            if(isPremium)
            {
                _endingMessages.Add("watch this...");
                _endingMessages.Add("until the end...");
            }
            else
            {
                _endingMessages.Add("buy premium then...");
                _endingMessages.Add("win again to...");
            }
            _endingMessages.Add("to unlock a secret!!!");
            _endingMessages.Add("designed & coded by...");
            _endingMessages.Add("sam rivers (dev)");
            _endingMessages.Add("special thanks to...");
            _endingMessages.Add("(in random order)");
            _endingMessages.Add("monogame project");
            _endingMessages.Add("farseer physics");
            _endingMessages.Add("monogame.extended");
            _endingMessages.Add("alex morgan");
            _endingMessages.Add("chris parker");
            _endingMessages.Add("jamie rivers");
            _endingMessages.Add("taylor rivers");
            _endingMessages.Add("robin & casey rivers");
            _endingMessages.Add("jordan rivers");
            _endingMessages.Add("it only happened...");
            _endingMessages.Add("because of you!");
            _endingMessages.Add("see you next time");
        }
        /// <summary>
        /// Seven colors, cycled through by message index.
        /// </summary>
        Color[] _endingMessageColors = new Color[]
        {
            Color.DarkBlue,
            Color.Red,
            Color.DarkGreen,
            Color.Yellow,
            Color.White,
            Color.Purple,
            Color.Orange
        };
        /// <summary>
        /// Wraps the index, so message 9 gets 9 % 7 = 2, dark green.
        /// </summary>
        private Color GetEndingMessageColor(int index)
        {
            return _endingMessageColors[index % _endingMessageColors.Length];
        }
        /// <summary>
        /// Shows one message per call and queues the next one from the popup's completion callback,
        /// so the credits play in sequence at 3000 ms each. A changed game id stops the chain.
        /// After the last message EndGame runs, and it marks the game beaten only for premium
        /// players; GameTimeThisUpdate supplies the time because the callback has no frame time.
        /// </summary>
        private void PlayEndingMessage(int index, Guid gameId)
        {
            if(CurrentGameId != gameId)
            {
                return;
            }
            LoadEndingMessages();
            if(index < _endingMessages.Count)
            {
                GameplayScreen.AnimatePopupMessage(_endingMessages[index], 3000, GetEndingMessageColor(index), () =>
                {
                    PlayEndingMessage(index+1, gameId);
                }, 
                    MonoGame.Extended.Tweening.EasingFunctions.ElasticInOut);
            }
            else
            {
                var isPremium = (GameData as BirdVsDroneData).IsPurchased;
                EndGame(GameTimeThisUpdate, isPremium);
            }
        }

        /// <summary>
        /// Plain drones are wanted only in a running game once drones are allowed: the initial
        /// count plus a step for each whole interval elapsed, capped at the maximum. With a 10000
        /// ms interval, 1 drone per interval and 3 initial, 25 seconds gives 2 whole intervals and
        /// 5 drones. Once the final boss count has been created, and during the ending, the target
        /// is 0.
        /// </summary>
        private int GetDesiredDroneCount(GameTime gameTime)
        {
            int desiredCount = 0;
            if (GameState == GameStateEnum.Running)
            {
                if(IsOkayToStartAddingDronesToGame)
                {
                    int newDroneCount = (int)(GetMillisecondsSinceGameStart(gameTime) / Constants.DRONE_INCREASE_INTERVAL_MS) * Constants.DRONE_INCREASE_PER_INTERVAL;
                    desiredCount = Math.Min(Constants.INITIAL_DRONES + newDroneCount, Constants.DRONE_MAXIMUM_COUNT);
                }
                if(this._droneBossesCreated >= Constants.FINAL_DRONE_BOSS_COUNT)
                {
                    desiredCount = 0;
                }
            }
            else if(GameState == GameStateEnum.Ending)
            {
                desiredCount = 0;
            }
            return desiredCount;
        }

        /// <summary>
        /// These three tutorial checks return true outside the tutorial, so they only hold play
        /// back while it runs; each needs at least two of its actions.
        /// </summary>
        private bool IsEnoughSkyTapsForTutorial
        {
            get
            {
                if (!IsTutorial)
                {
                    return true;
                }
                if (TutorialSkyTaps <= 1)
                {
                    return false;
                }
                return true;
            }
        }

        private bool IsEnoughSpecialAbilitiesForTutorial
        {
            get
            {
                if (!IsTutorial)
                {
                    return true;
                }
                if (SpecialAbilitiesFiredForTutorial <= 1)
                {
                    return false;
                }
                return true;
            }
        }

        private bool IsEnoughBugsEatenForTutorial
        {
            get
            {
                if (!IsTutorial)
                {
                    return true;
                }

                if (TargetedBugsEatenForTutorial <= 1)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Drones are allowed only in a running game, after every tutorial stage when the tutorial
        /// is running, and once the score is at least 20.
        /// </summary>
        private bool IsOkayToStartAddingDronesToGame
        {
            get
            {
                if (GameState != GameStateEnum.Running || (IsTutorial == true && IsEnoughBugsEatenForTutorial == false))
                {
                    return false;
                }
                if(!IsEnoughSkyTapsForTutorial)
                {
                    return false;
                }
                if (!IsEnoughBugsEatenForTutorial)
                {
                    return false;
                }
                if (!IsEnoughSpecialAbilitiesForTutorial)
                {
                    return false;
                }
                if (CurrentScore < 20)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Bosses need everything drones need plus a score above 30, so 31 or more.
        /// </summary>
        private bool IsOkayToStartAddingDroneBossesToGame
        {
            get
            {
                if (!IsOkayToStartAddingDronesToGame)
                {
                    return false;
                }
                if (CurrentScore <= 30)
                {
                    return false;
                }
                return true;
            }
        }

        public int LastBonus
        {
            get;
            private set;
        }

        /// <summary>
        /// During the tutorial no bugs are kept topped up until the special-ability stage is done;
        /// otherwise the fixed base minimum applies.
        /// </summary>
        private int GetDesiredMinimumBugCount(GameTime gameTime)
        {
            int desiredEnemyCount = 0;
            if (IsTutorial == true && IsEnoughSpecialAbilitiesForTutorial == false)
            {
                return 0;
            }
            desiredEnemyCount = Constants.BASE_MINIMUM_BUGS;
            return desiredEnemyCount;
        }

        /// <summary>
        /// At most one boss is wanted at a time, and only once bosses are allowed.
        /// </summary>
        private int GetDesiredDroneBossCount(GameTime gameTime)
        {
            int desiredEnemyCount = 0;
            if (IsOkayToStartAddingDroneBossesToGame)
            {
                return 1;
            }
            return desiredEnemyCount;
        }

        protected override GameCharacter DefaultCharacter()
        {
            return PlayerCharacters.Sunny;
        }

        protected override void UpdateSettingsScreenValues()
        {
            var data = GameData as BirdVsDroneData;
            SettingsScreen.Settings = data;
        }

        protected override void UpdateStatisticsScreenValues()
        {
            StatisticsScreen.UpdateValues(GameData as BirdVsDroneData);
        }

        /// <summary>
        /// One weighted texture choice: the tile name, and how many draws out of the weight total
        /// it gets.
        /// </summary>
        private class WeightedStringOption
        {
            public string Message
            {
                get;
                set;
            }
            public int Weight
            {
                get;
                set;
            }
        }
    }
}
