/*
 * Holds the game's shared tuning values, content asset names, physics collision categories and tip
 * texts in one static class. Public const values are copied into callers at compile time. The
 * static fields that are neither const nor readonly can be reassigned at run time, and every
 * reader then sees the new value. The nested PhysicalCategories class gives Farseer collision
 * category bits readable names for friendly and enemy bodies and their shots.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public static class Constants
    {
        public const String BETA_FEEDBACK_FORM_URL = @"https://forms.example/beta-feedback";
        public const String FACEBOOK_APP_SECRET = @"YOUR_FACEBOOK_APP_SECRET";

        /// <summary>
        /// Starts as null, so anything that reads it before it is assigned gets null.
        /// </summary>
        public static BaseClasses.Portable.AdvertisingInfo AdvertisingInfo = null;

        /// <summary>
        /// This is a mutable static rather than a const, so its value can be changed while the game
        /// runs.
        /// </summary>
        public static Int32 ADS_XP_INTERVAL_BETWEEN_INTERSTITIALS = 20;

        /// <summary>
        /// Gravity has no impact on the game, the game applies its own gravity to sprites
        /// </summary>
        public static readonly Vector2 WORLD_GRAVITY = new Vector2(0, 0);

        /// <summary>
        /// Because it is readonly static, its value is read at run time instead of being copied
        /// into callers the way the const values below are.
        /// </summary>
        internal static readonly Int32 FINAL_DRONE_BOSS_COUNT = 7;

        /// <summary>
        /// Radius of mines
        /// </summary>
        internal static Single MINE_RADIUS = 5F;

        /// <summary>
        /// Underlay asset name within Content project
        /// </summary>
        internal static String MENU_UNDERLAY_ASSET_NAME = @"Backgrounds/menu_underlay";


        /// <summary>
        /// Content asset names
        /// </summary>
        public static String[] Content = new[]
        {
            @"Backgrounds/menu_underlay",
            @"Backgrounds/Sky/Near/near_sky0",
            @"Backgrounds/Sky/Near/near_sky1",
            @"Backgrounds/Sky/Near/near_sky2",
            @"Backgrounds/Sky/Near/near_sky3",
            @"Backgrounds/Sky/Near/near_sky4",
            @"Buttons/back",
            @"Buttons/blank",
            @"Buttons/blank_filled",
            @"Buttons/blank_wide",
            @"Buttons/coin_border",
            @"Buttons/control_arrows",
            @"Buttons/forward",
            @"Buttons/hiscore",
            @"Buttons/increase",
            @"Buttons/no",
            @"Buttons/pause",
            @"Buttons/play",
            @"Buttons/play_big",
            @"Buttons/restart",
            @"Buttons/score_border",
            @"Buttons/settings",
            @"Buttons/sound",
            @"Buttons/stats",
            @"Buttons/taptarget",
            @"Buttons/yes",
            @"crosshairs",
            @"Sprites/Birds/Ahead/beak",
            @"Sprites/Birds/Ahead/body",
            @"Sprites/Birds/Ahead/eyes",
            @"Sprites/Birds/Ahead/wings_1",
            @"Sprites/Birds/Ahead/wings_2",
            @"Sprites/Birds/Swoop/beak",
            @"Sprites/Birds/Swoop/body",
            @"Sprites/Birds/Swoop/eyes",
            @"Sprites/Birds/Swoop/wings_1",
            @"Sprites/Birds/Swoop/wings_2",
            @"Sprites/Birds/TurnIn/beak",
            @"Sprites/Birds/TurnIn/body",
            @"Sprites/Birds/TurnIn/eyes",
            @"Sprites/Birds/TurnIn/wings_1",
            @"Sprites/Birds/TurnIn/wings_2",
            @"Sprites/Coin/coin",
            @"Sprites/Coin/coin_big",
            @"Sprites/Coin/coin_sheet",
            @"Sprites/Drone/couriers",
            @"Sprites/Drone/drone_blackbits",
            @"Sprites/Drone/drone_chassis",
            @"Sprites/Drone/flowers",
            @"Sprites/Drone/garbage",
            @"Sprites/Drone/pizza",
            @"Sprites/Drone/rotor",
            @"Sprites/Drone/spy",
            @"Sprites/Drone/under_chassis",
            @"Sprites/explosion",
            @"Sprites/Explosions/large",
            @"Sprites/Explosions/pop",
            @"Sprites/Explosions/small",
            @"Sprites/Mine/mine",
            @"Sprites/Mine/mine_light",
            @"Sprites/Missile/main",
            @"Sprites/smoke",
            @"Sprites/Fireball/sheet",
            @"Sprites/Fireball/fireball2sheet",
            @"Sprites/Fireball/fireball_new_small",
            @"Sprites/Fireball/sheet2",
            @"Sprites/Bugs/body",
            @"Sprites/Bugs/head",
            @"Sprites/Bugs/wings",
            @"Sprites/Bugs/blinking",
            @"Sprites/DroneBoss/drone_chassis",
            @"Sprites/DroneBoss/rotor",
            @"Sprites/DroneBoss/drone_blackbits",
            @"Sprites/DroneBoss/turret",
            @"Sprites/DroneBoss/cannonball",
            @"Sprites/DroneBoss/drone_chassis_colour",
            @"Sprites/DroneBoss/turret_colour",
            @"Sprites/Drone/amazon",
            @"Sprites/Drone/dominoes",
            @"flames_small",
            @"lightning"
        };

        /// <summary>
        /// Each category is a distinct Farseer bit flag, so masks can combine them with bitwise OR;
        /// Cat1 is not given a name in this mapping.
        /// </summary>
        public static class PhysicalCategories
        {
            /// <summary>
            /// None has no bits set and All has every bit set; the Crosshairs and Star sprites use
            /// Category.None directly rather than this alias.
            /// </summary>
            public const Category None = Category.None;

            // Categories for friendly
            public const Category FriendlySprite = Category.Cat2;
            /// <summary>
            /// Friendly shots get their own bit, separate from friendly bodies, so a body's
            /// collision mask can accept one without the other.
            /// </summary>
            public const Category FriendlyFire = Category.Cat3;

            // Categories for enemies
            public const Category EnemySprite = Category.Cat4;
            /// <summary>
            /// Enemy bodies and enemy shots are split across two bits in the same way.
            /// </summary>
            public const Category EnemyFire = Category.Cat5;

            public const Category All = Category.All;
        }

        // Physical constants
        public const Single GAME_DISPLAY_UNIT_TO_SIM_UNIT_RATIO = 10;

        // Backdrop tiling
        public const Int32 SCREEN_ORIGIN_X = 0;
        public const Int32 SCREEN_ORIGIN_Y = 0;
        /// <summary>
        /// 1080 by 1920 is a 9:16 portrait tile, which matches the portrait-only orientation flags.
        /// </summary>
        public const Int32 BACKGROUND_TILE_WIDTH = 1080;
        public const Int32 BACKGROUND_TILE_HEIGHT = 1920;

        // Orientation support
        public const DisplayOrientation SUPPORTED_ORIENTATIONS = DisplayOrientation.Portrait | DisplayOrientation.PortraitDown;

        // Default zoom of camera limits
        public const Single MAX_IN_ZOOM = 1.2F;
        public const Single MAX_OUT_ZOOM = 1.3F;

        // Scoring & Combos
        public const Int32 SCORE_INCREMENT_DELAY_MS = 1000;
        public const Int32 SCORE_BASE_INCREMENT = 10;
        public const Int32 INITIAL_BUGS = 40;
        public const Int32 BASE_MINIMUM_BUGS = 35;
        /// <summary>
        /// With these values, starting at 7 and adding 2 per interval gives 9, 11 and so on up to
        /// 19 and then 21. The cap of 20 is therefore first passed on the seventh interval, which
        /// is 28000 ms at 4000 ms each.
        /// </summary>
        public const Int32 INITIAL_DRONES = 7;
        public const Int32 DRONE_INCREASE_PER_INTERVAL = 2;
        public const Int32 DRONE_INCREASE_INTERVAL_MS = 4000;
        public const Int32 DRONE_MAXIMUM_COUNT = 20;
        public const Single WINNING_STREAK_INTERVAL_MS = 4000F;
        /// <summary>
        /// The combo multipliers rise by one per level, from 2 at level 1 to 5 at level 4; no
        /// constant here covers an unmultiplied level.
        /// </summary>
        public const Single COMBO_LEVEL_1_MULTI = 2F;
        public const Single COMBO_LEVEL_2_MULTI = 3F;
        public const Single COMBO_LEVEL_3_MULTI = 4F;
        public const Single COMBO_LEVEL_4_MULTI = 5F;
        public const Single SHIP_FULL_HLTH_PCT = 99F;
        public const Single SHIP_PHYSICAL_RADIUS = 4F;
        public const Single SHIP_DENSITY = 0.5F;
        /// <summary>
        /// At 100 ms against the enemy's 600 ms, six ship shot delays fit into one enemy shot
        /// delay.
        /// </summary>
        public const Int32 SHIP_SHOT_DELAY_MS = 100;
        public const Single BIRD_BULLET_VELOCITY = 200F;
        public const Int32 SHIP_BULLET_LIFESPAN_MS = 1500;
        public const Int32 SHIP_MINE_LIFESPAN_MS = 5000;
        public const Single SHIP_ACCELERATION_FORCE = 100F;
        public const Single SHIP_BASE_HIT_DAMAGE_PCT = 5F;
        public const Int32 SHIP_SPECIAL_ABILITY_DURATION_MS = 1000;
        public const Single SHIP_MAX_SPEED = 50F;
        public const Single SHIP_TURN_RATE = 5F;
        public const Single SHIP_ENEMY_HEALTH_POINTS = 0F;
        public const Single SHIP_POISON_HEALTH_POINTS = -102F;
        public const Single SHIP_BASE_HEALTH_DROP_PCT = 0F;
        public const Single SHIP_SPEEDING_HEALTH_COST = 0F;
        public const Single SHIP_SPEEDING_INCREASE_FACTOR = 3F;
        public const Single SHIP_BASE_HEALTH_DROP_DELAY = 350F;
        public const Single BULLET_RADIUS = 1.5F;
        public const Single BULLET_DENSITY = 0F;
        public const Single ENEMY_PHYSICAL_RADIUS = 2.5F;
        public const Single ENEMY_DENSITY = 1F;
        public const Int32 ENEMY_SHOT_DELAY_MS = 600;
        public const Single ENEMY_BULLET_VELOCITY = 10F;
        public const Int32 ENEMY_BULLET_LIFESPAN_MS = 550;
        /// <summary>
        /// Scaling this 40 by ENEMY_SPEED_INCREASE_FACTOR of 1.1 gives 44, which is still under
        /// SHIP_MAX_SPEED of 50.
        /// </summary>
        public const Single ENEMY_MAX_SPEED = 40F;
        public const Single ENEMY_ACCELERATION_FORCE = 125F;
        public const Single BUG_TURN_RATE = 10F;
        public const Single DRONE_TURN_RATE = 1F;
        public const Single ENEMY_BASE_HIT_DAMAGE_PCT = 100F;
        /// <summary>
        /// Enemy speed is scaled by 1.1 once the score passes this many points.
        /// </summary>
        public const Int32 ENEMY_SPEED_INCREASE_SCORE = 5000;
        public const Single ENEMY_SPEED_INCREASE_FACTOR = 1.1F;
        public const Single HORIZONTAL_GESTURE_DEADZONE = 0F;
        public const Single VERTICAL_GESTURE_DEADZONE = 0F;

        /// <summary>
        /// Each tip is held as two text lines, Item1 and Item2, and Item2 can be empty, as in the
        /// drone boss entry. The field is public static and not readonly, so both the array and its
        /// elements can be replaced at run time.
        /// </summary>
        public static Tuple<String, String>[] PlayTips = new Tuple<String, String>[]
        {
            new Tuple<String, String>("eat bugs to earn xp and unlock sunny's ", "friends."),
            new Tuple<String, String>("sunny can only avoid drones, but he", "has some dangerous friends."),
            new Tuple<String, String>("more powerful birds have different", "(and deadly!) special abilities."),
            new Tuple<String, String>("this is a game of skill. you can", "beat it if you're good enough."),
            new Tuple<String, String>("faster bugs are harder to catch", "but give you bigger rewards"),
            new Tuple<String, String>("watch out for the smoke trail. it", "means the drone boss is near."),
            new Tuple<String, String>("later birds are armed. the drones", "won't know what hit 'em."),
            new Tuple<String, String>("the drone boss is armed and dangerous.", ""),
            new Tuple<String, String>("the game can be beaten without", "upgrading to premium."),
            new Tuple<String, String>("buying the game lets you unlock", "all of sunny's friends."),
            new Tuple<String, String>("eating bugs earns XP which unlocks", "more powerful birds."),
            new Tuple<String, String>("buying the game doubles the amount of", "all coins earnt during play."),
            new Tuple<String, String>("destroyed the red boss yet?", "the next one is harder."),
            new Tuple<String, String>("the game ends when the final", "boss is destroyed"),
        };
    }
}
