/*
 * Builds a character-picking menu with one button per player character, stacked down the screen
 * under a heading, and slides the buttons in each time the screen is shown. The constructor
 * creates the buttons and registers a lazily built list of slide-in tweens. Showing the screen
 * through IsHidden restarts those tweens and refreshes every button. Draw copies each running
 * tween's value into its button's drawing offset, mirrored for odd-numbered buttons so that
 * alternate buttons enter from opposite sides.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Tweening;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BaseClasses.Portable.UI.Menus;
using BrimeLio.Games.BirdVsDrone.Controls;
using BrimeLio.Games.BirdVsDrone.Extensions;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Menus
{
    public class CharacterSelectScreen : BaseCharacterSelectScreen<BirdVsDroneGame>
    {
        /// <summary>
        /// Built on first read rather than in the constructor, so the camera width used for the
        /// start positions is read at that moment.
        /// </summary>
        public TweenList<ITweenable<Vector2>, Vector2> ButtonSlideIns => _buttonSlideIns ?? (_buttonSlideIns = CreateButtonSlides());

        public CharacterSelectButton[] CharacterButtons;
        TweenList<ITweenable<Vector2>, Vector2> _buttonSlideIns;

        public CharacterSelectScreen(BirdVsDroneGame game, Func<int> getCoinCount) : base(game, AnchorPointEnum.TopCenter, null)
        {
            // The first button sits at (64, 72) and each later one is 256 pixels lower, so the
            // button at index 2 sits at (64, 584).
            var firstButtonOffset = new Vector2(64, 72);
            var buttonIncrement = 256;

			Heading = new TextLabel(game, AnchorPointEnum.TopCenter, game.HeadingFont, "choose a bird!", Color.White,
                parent: this, offset: new Vector2(0f, 0));

            Children.Add(Heading);

            var authoredCharacters = GameCharacters<GameCharacter>.GetAllCharacters(typeof(PlayerCharacters));
            int index = 0;
            CharacterButtons = new CharacterSelectButton[authoredCharacters.Count];
            foreach (var authoredCharacter in authoredCharacters)
            {
                var birdCharacter = authoredCharacter as BirdCharacter;
                // The two delegates read XP and GameBeaten from the game data each time they are
                // invoked, so they give current values rather than a copy taken here.
                var button = new CharacterSelectButton(Game, birdCharacter, game.SubheadingFont, game.NormalFont, this, AnchorPointEnum.TopLeft, () => ((BirdVsDroneData)Game.GameData).XP, () => ((BirdVsDroneData)Game.GameData).GameBeaten, null, firstButtonOffset + new Vector2(0, index * buttonIncrement));
				// Even-indexed buttons spin their character image clockwise and odd ones the other
				// way.
				button.CharacterImage.Animation.RotateClockwise = index % 2 == 0;
                Children.Add(button);

                CharacterButtons[index] = button;

                index++;
            }

            AnimatedProperties.Add(() => ButtonSlideIns);
			BackButton.DrawingScaleTween = this.CreateDefaultElasticInTween(0.75f, 0.25f, 1f);
	        Heading.DrawingScaleTween = this.CreateDefaultElasticInTween(0.75f, 0.25f, 1f);
        }

        TweenList<ITweenable<Vector2>, Vector2> CreateButtonSlides()
        {
            var slides = new TweenList<ITweenable<Vector2>, Vector2>();
            // Seven tweens with entry delays 0.1, 0.2 … 0.7, one per button by index, since Draw
            // reads tween i for button i.
            for (int i = 0; i < 7; i++)
            {
                slides.Tweens.Add(CreateButtonSlideIn(i * 0.1f + 0.1f));
            }
            return slides;
        }

        AnimatedProperty<Vector2> CreateButtonSlideIn(float entryDelay)
        {
            var easeTime = 0.75f;
            var moveTimePerButton = 0.1f;

            // Each tween runs from (screen width in world pixels, 0) to zero with an elastic-out
            // ease, so a button starts one screen width to the side and settles on its laid-out
            // place.
            var initialPosition = new Vector2(PhysicsGame.Camera.ConvertScreenToWorldPixel().Width, 0);
            var targetPosition = Vector2.Zero;
            var defaultPosition = Vector2.Zero;

            return new AnimatedProperty<Vector2>(easeTime, moveTimePerButton, defaultPosition, Vector2.Zero,
                                initialPosition, targetPosition, EasingFunctions.ElasticOut,
                                EasingFunctions.Linear, entryDelay);
        }

        public override bool IsHidden
        {
            get { return base.IsHidden; }
            set
            {

                // Showing restarts the slide-ins and refreshes each button before the base flag
                // changes; hiding only passes the value through.
                if (!value)
                {
                    // if we're appearing...
                    ButtonSlideIns.Play();
                    foreach (var cb in CharacterButtons)
                    {
                        cb.Refresh();
                    }
                }
                base.IsHidden = value;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            for (int i = 0; i < CharacterButtons.Length; i++)
            {
                if (ButtonSlideIns.Tweens[i].IsPlaying)
                {
                    // The offset is written only while a tween plays, so the last value stays
                    // after it ends. Odd buttons get the negated value: with a width of 1280,
                    // button 0 starts at (1280, 0) and button 1 at (-1280, 0).
                    CharacterButtons[i].DrawingOffset = ButtonSlideIns.Tweens[i].TweenedValue * (i % 2 == 0 ? 1 : -1);
                }
            }

            base.Draw(s);
        }

        public override string UnderlayAssetName => Constants.MENU_UNDERLAY_ASSET_NAME;

        public TextLabel Heading { get; private set; }
        public override string BackButtonAssetName => "Buttons/back";
    }
}
