/*
 * Builds a character-selection screen whose back button is created on first access. The button
 * sits at the bottom centre of the screen, and a subclass names its texture asset. The margin and
 * offset come from overridable properties.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    public abstract class BaseCharacterSelectScreen<GAME> : BaseScreen<GAME> where GAME: PhysicsGame
    {
        public abstract string BackButtonAssetName { get; }
        Button _backButton;

        public BaseCharacterSelectScreen(GAME game, AnchorPointEnum anchor, UIControl parent, AnchorPointEnum? origin = null, Vector2? topLeftMargin = null, Vector2? bottomRightMargin = null, Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset) {}

        public virtual Vector2 BackButtonOffset
        {
            get { return new Vector2(0, 0); }
        }

        public virtual Vector2 BackButtonMargin
        {
            get
            {
                return new Vector2(20, 20);
            }
        }

        /// <summary>
        /// The first read builds the button, shows it and adds it to Children, then caches it.
        /// Margin and offset are read only at that moment, so later changes to their overrides do
        /// not move it.
        /// </summary>
        public virtual Button BackButton
        {
            get
            {
                if (_backButton == null)
                {
                    _backButton = new Button(PhysicsGame, AnchorPointEnum.BottomCenter,
                        PhysicsGame.Content.Load<Texture2D>(BackButtonAssetName), this, null, BackButtonMargin,
                        BackButtonOffset);
                    // Every UIControl starts hidden, so without this the button would be neither
                    // drawn nor updated.
                    _backButton.IsHidden = false;
                    Children.Add(_backButton);
                }

                return _backButton;
            }
        }
    }
}
