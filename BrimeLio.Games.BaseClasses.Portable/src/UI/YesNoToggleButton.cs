/*
 * Maps a bool onto a two-state ToggleButton. Textures are passed false first, then true, and the
 * starting state is 1 for true and 0 for false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using MonoGame.Extended;

namespace BrimeLio.Games.BaseClasses.Portable.UI
{
    public class YesNoToggleButton : ToggleButton
    {
        /// <summary>
        /// Wraps both textures in static animations and delegates to the animation constructor.
        /// </summary>
        public YesNoToggleButton(bool defaultValue, PhysicsGame game, UIControl.AnchorPointEnum anchor,
            Texture2D trueTexture, Texture2D falseTexture,
            UIControl parent,
            AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null) : this(defaultValue, game,
            anchor, new StaticTextureAnimation(trueTexture), new StaticTextureAnimation(falseTexture), parent, origin,
            margin, offset)
        {
        }

        public YesNoToggleButton(bool defaultValue, PhysicsGame game, UIControl.AnchorPointEnum anchor,
            ITextureAnimation trueTexture, ITextureAnimation falseTexture,
            UIControl parent,
            AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null) : base(
                2, defaultValue ? 1 : 0, game, anchor,
                new[] {falseTexture, trueTexture},
                parent, origin, margin, offset)
        {
        }

        /// <summary>
        /// Reads true only when CurrentState is exactly 1. Setting it writes 1 for true and 0 for
        /// false.
        /// </summary>
        public bool Value
        {
            get { return CurrentState == 1; }
            set { CurrentState = value ? 1 : 0; }
        }
    }
}
