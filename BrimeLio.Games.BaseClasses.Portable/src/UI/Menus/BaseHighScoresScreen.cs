using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Tweening;
#if UNITY_STANDALONE || UNITY_ANDROID || UNITY_IOS
using BrimeLio.Games.BaseClasses.Unity;
#else
using BrimeLio.Games.BaseClasses.Portable;
#endif

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    /// <summary>
    /// A heading screen used to display a high score table.
    /// </summary>
    public abstract class BaseHighScoresScreen<HST, HS, GAME> : BaseHeadingScreen<GAME> where HST : HighScoreTable<HS> where HS : HighScore where GAME : PhysicsGame
    {
        /// <summary>
        /// Get or set the high scores used to display.
        /// </summary>
        public abstract HST HighScores { get; set; }

        public BaseHighScoresScreen(GAME game, 
            AnchorPointEnum anchor, 
            UIControl parent, 
            AnchorPointEnum? origin = null, 
            Vector2? topLeftMargin = null, 
            Vector2? bottomRightMargin = null, 
            Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
        }
    }
}
