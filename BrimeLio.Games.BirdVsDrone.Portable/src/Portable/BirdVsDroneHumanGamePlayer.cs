/*
 * Reports which input devices the human player may use. The touch method and the external
 * controller flag are read from the game's GameData on every property access, so a change to
 * either setting takes effect without rebuilding the player.
 */
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class BirdVsDroneHumanGamePlayer : HumanGamePlayer
    {
        /// <summary>
        /// Kept as the concrete game type so that GameData can be reached without casting the base
        /// class's game.
        /// </summary>
        private BirdVsDroneGame _game;
        public BirdVsDroneHumanGamePlayer(BirdVsDroneGame game)
            : base(game)
        {
            _game = game;
        }

        public override TouchControlMethod TouchControlMethodChosen
        {
            get
            {
                return _game.GameData.ChosenControlMethod;
            }
        }

        public override bool IsGesturesSupported
        {
            get
            {
                // Gesture input is enabled for the flick touch mode.
                return TouchControlMethodChosen == TouchControlMethod.FlickStyle;
            }
        }

        public override bool IsGamepadSupported
        {
            get { return _game.GameData.UseExternalController; }
        }

        /// <summary>
        /// Keyboard input is never offered to the player, whatever the settings.
        /// </summary>
        public override bool IsKeyboardSupported
        {
            get { return false; }
        }

        public override bool IsMouseSupported
        {
            // Mouse input is always offered to the player, whatever the settings.
            get { return true; }
        }
    }
}
