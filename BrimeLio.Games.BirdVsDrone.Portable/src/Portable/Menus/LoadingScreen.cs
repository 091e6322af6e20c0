/*
 * Specialises the generic loading screen for BirdVsDroneGame by passing the game and the heading
 * and play-tip fonts to the base; BirdVsDroneGame creates it when loading content, then updates
 * and draws it while loading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BirdVsDrone.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Controls;
using InputEvent = BrimeLio.Games.BaseClasses.Portable.InputEvent;

namespace BrimeLio.Games.BirdVsDrone.Portable.Menus
{
    public class LoadingScreen : LoadingScreen<BirdVsDroneGame>
    {
        public LoadingScreen(BirdVsDroneGame game, SpriteFont fontHeading, SpriteFont fontPlayTip) : base(game, fontHeading, fontPlayTip)
        {
        }
    }
}
