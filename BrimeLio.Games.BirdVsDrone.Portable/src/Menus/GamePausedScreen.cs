/*
 * Sets up the pause menu on a shared paused-screen base with a top-centre anchor and zero offsets,
 * then gives the title and the buttons an elastic-in scale tween from CreateDefaultElasticInTween.
 * The overrides supply the title font, the asset names and fixed positions: play at the centre,
 * restart 128 to the right and settings 128 to the left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Extensions;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class GamePausedScreen : 
        BasePausedScreen<BirdVsDroneGame>
    {
        public GamePausedScreen(
            BirdVsDroneGame game) :
            base(
                game,
                UIControl.AnchorPointEnum.TopCenter,
                null,
                null,
                new Vector2(0, 0),
                new Vector2(0, 0),
                null)
        {
            TitleText.DrawingScaleTween = this.CreateDefaultElasticInTween();
            PlayButton.DrawingScaleTween = this.CreateDefaultElasticInTween();
            RestartButton.DrawingScaleTween = this.CreateDefaultElasticInTween();
            RestartButton.DrawingScaleTween = this.CreateDefaultElasticInTween();
            SettingsButton.DrawingScaleTween = this.CreateDefaultElasticInTween();
        }

        public override SpriteFont TitleFont
        {
            get { return Game.TitleFont; }
        }

        public override string BigPlayButtonAssetName
        {
            get { return "Buttons/play_big"; }
        }
        public override string RestartButtonAssetName
        {
            get { return "Buttons/restart"; }
        }
        public override string UnderlayAssetName
        {
            get { return "Paused"; }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        /// <summary>
        /// The base declares these offsets as nullable. Returning a value here gives restart and
        /// settings fixed places on either side of the play button at (0, 0).
        /// </summary>
        public override Vector2? RestartButtonOffset
        {
            get
            {
                return new Vector2(128f, 0f);
            }
        }
        public override Vector2? SettingsButtonOffset
        {
            get
            {
                return new Vector2(-128f, 0f);
            }
        }
        public override string SettingsButtonAssetName
        {
            get { return "Buttons/settings"; }
        }
        protected override Vector2 PlayButtonOffset
        {
            get
            {
                return new Vector2(0, 0);
            }
        }

    }
}
