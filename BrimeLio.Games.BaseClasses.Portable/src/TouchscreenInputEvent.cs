/*
 * Base for touch input events that always reports the Touchscreen source. Subclasses fix the touch
 * type and whether the touch counts as a tap, and each event also carries two settable position
 * vectors.
 */
using Microsoft.Xna.Framework;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class TouchscreenInputEvent : InputEvent
    {
        public abstract TouchType TouchType { get; }
        public Vector2 Position { get; set; }
        public Vector2 PixelWorldPosition { get; set; }

        public abstract bool IsTap { get; }

        public override InputSourceType SourceType
        {
            get
            {
                return InputSourceType.Touchscreen;
            }
        }
    }
}
