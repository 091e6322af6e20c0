/*
 * Heading screen base that passes its layout arguments to BaseHeadingScreen. Each subclass
 * supplies UpdateValues to show statistics taken from a DATA instance.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    public abstract class BaseStatisticsScreen<DATA,GAME> : BaseHeadingScreen<GAME> 
        where GAME : PhysicsGame
    {
        public BaseStatisticsScreen(GAME game, AnchorPointEnum anchor, UIControl parent, AnchorPointEnum? origin = null, Vector2? topLeftMargin = null, Vector2? bottomRightMargin = null, Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
        }

        public abstract void UpdateValues(DATA gameData);
    }
}
