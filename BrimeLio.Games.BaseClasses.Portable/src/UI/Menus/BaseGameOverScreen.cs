using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#if UNITY_STANDALONE || UNITY_ANDROID || UNITY_IOS
using BrimeLio.Games.BaseClasses.Unity;
#else
using BrimeLio.Games.BaseClasses.Portable;
#endif

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    public abstract class BaseGameOverScreen<GAME> : BaseScreen<GAME> where GAME : PhysicsGame
    {
        public BaseGameOverScreen(GAME game) : base(game, AnchorPointEnum.TopCenter, null)
        {
        }

        /// <summary>
        /// Get or sets the back button.  The back button is used to navigate back to the
        /// previous screen.
        /// </summary>
        public abstract Button BackButton { get; set; }

        /// <summary>
        /// Get or sets the play again button.  The play again button is used to restart
        /// the game.
        /// </summary>
        public abstract Button PlayAgainButton { get; set; }
    }
}
