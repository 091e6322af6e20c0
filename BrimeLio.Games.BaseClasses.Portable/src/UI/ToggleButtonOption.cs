/*
 * Defines a button centred on its parent and built from a texture animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BaseClasses.Portable.UI
{
    public class ToggleButtonOption : Button
    {
        public ToggleButtonOption(PhysicsGame game, ITextureAnimation texture, UIControl parent) : base(game, AnchorPointEnum.Center, texture, parent)
        {
        }

        /// <summary>
        /// This auto-property override keeps its own flag, so the base visibility logic is not run
        /// and visibility starts shown.
        /// </summary>
        public override bool IsHidden { get; set; }
    }
}
