/*
 * Shows one bird in a character-select list as a row: its animated image on the left, with a
 * yellow name and a dark blue description beside it. The constructor builds the three child
 * controls once. Refresh then re-reads XP, the beaten state and the purchase flag through
 * IsUnlocked, and swaps the text, the colours, and the image between the bird and the "Buttons/no"
 * texture. Refresh also caches the purchase flag that Draw uses to hide birds needing the game
 * beaten, so Refresh must run before the first Draw or those birds stay hidden. Size and
 * destination rectangle come from the children, not from a texture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Controls
{
    public class CharacterSelectButton : Button
    {
        /// <summary>
        /// Both callbacks are read live on each IsUnlocked and Refresh call, so the button needs no
        /// notice when XP or the beaten state changes.
        /// </summary>
        private Func<int> _getXP;
        private Func<bool> _isBeaten;
        private ITextureAnimation _birdAnimation;
        private ITextureAnimation _lockAnimation;
        private SpriteFont _titleFont;
        private SpriteFont _subtitleFont;
        private List<GameCharacter> _characters;
        /// <summary>
        /// Copy of the purchase flag taken in Refresh; Draw reads only this copy, not the game
        /// data, and it starts false.
        /// </summary>
        private bool _hasPremium;
        /// <summary>
        /// The bird's image, with its name and description to the right of it.
        /// </summary>
        public CharacterSelectButton(PhysicsGame game, BirdCharacter bird, SpriteFont titleFont, SpriteFont subtitleFont, UIControl parent, AnchorPointEnum anchor, Func<int> getXP, Func<bool> isBeaten, Vector2? margin = null, Vector2? offset = null)
            : base(game, anchor, (Texture2D)null, parent, null, margin, offset)
        {
            Bird = bird;
            _getXP = getXP;
            _isBeaten = isBeaten;
            _titleFont = titleFont;
            _subtitleFont = subtitleFont;
            _birdAnimation = bird.GetTextureAnimation(game.Content);
            _lockAnimation = new SingleTextureAnimation(game.Content.Load<Texture2D>("Buttons/no"), 0, 1, false, SpriteEffects.None, 0, 0) { Color = Color.White };
            CharacterImage = new AnimatedImage(game, AnchorPointEnum.LeftCenter, _birdAnimation, this);
            // Text starts right of the wider of the two images, so the labels stay put when
            // Refresh swaps the bird image for the lock one; e.g. bird 64 wide and lock 48 wide
            // put the text at x 64.
            var textOffset = new Vector2(Math.Max(_birdAnimation.Width, _lockAnimation.Width), 0);
            Title = new TextLabel(game, AnchorPointEnum.TopLeft, titleFont, bird.Name, Color.Yellow, this, offset: textOffset);
            // The subtitle sits one title-font line below the title.
            SubTitle = new TextLabel(game, AnchorPointEnum.TopLeft, subtitleFont, bird.Description, Color.DarkBlue, this, offset: textOffset + new Vector2(0, titleFont.LineSpacing));
            Children.Add(CharacterImage);
            Children.Add(Title);
            Children.Add(SubTitle);
        }

        public BirdCharacter Bird { get; set; }
        public AnimatedImage CharacterImage { get; set; }
        public TextLabel Title { get; set; }
        public TextLabel SubTitle { get; set; }
        /// <summary>
        /// Decides from the button's own Bird. A bird flagged RequiresBeaten needs both the beaten
        /// state and the purchase. Every bird then needs XP at or above UnlockNumber, and a
        /// RequiresPremium bird also needs the purchase; e.g. UnlockNumber 500, XP 600,
        /// RequiresPremium and no purchase gives false.
        /// </summary>
        public bool IsUnlocked(BirdCharacter bird)
        {
            var xpUnlocks = _getXP() >= this.Bird.UnlockNumber;
            var isBeaten = _isBeaten();
            var game = ((BirdVsDroneGame)PhysicsGame);
            var hasPremiumUpgrade = game.GameData.IsPurchased;
            var requiresPremium = this.Bird.RequiresPremium;
            var requiresBeaten = this.Bird.RequiresBeaten;
            if (requiresBeaten && !isBeaten)
            {
                return false;
            }
            if (requiresBeaten && isBeaten && !hasPremiumUpgrade)
            {
                return false;
            }
            if (xpUnlocks)
            {
                if ((hasPremiumUpgrade && requiresPremium) || !requiresPremium)
                {
                    return true;
                }
            }

            return false;
        }

        public void Refresh()
        {
            var data = ((BirdVsDroneGame)PhysicsGame).GameData as BirdVsDroneData;
            var isUnlocked = IsUnlocked(Bird);
            var xpUnlocks = _getXP() >= this.Bird.UnlockNumber;
            var hasPremiumUpgrade = data.IsPurchased;
            var requiresPremium = this.Bird.RequiresPremium;
            _hasPremium = hasPremiumUpgrade;

            // Since && binds tighter than ||, a locked bird reads "available in premium" when its
            // XP suffices or when it needs a purchase not yet made, and "bird locked" otherwise.
            Title.Label = isUnlocked ? Bird.Name : xpUnlocks || !hasPremiumUpgrade && requiresPremium ? "available in premium" : "bird locked";
            // Rank.AllRanks must hold an entry at index Bird.Id or this throws; the rank title
            // gets "s only!" appended.
            SubTitle.Label = isUnlocked ? Bird.Description : $"{Rank.AllRanks[Bird.Id].Title}s only!";
            this.Title.Color = isUnlocked ? Color.Yellow : new Color(59,59,59);
            this.SubTitle.Color = isUnlocked ? Color.DarkBlue : new Color(79, 79, 79);
            CharacterImage.Animation = isUnlocked ? _birdAnimation : _lockAnimation;
            // Only an unlocked bird spins, one turn per second; the lock image stays still.
            CharacterImage.Animation.RotationsPerSecond = isUnlocked ? 1.0f : 0f;
        }


        /// <summary>
        /// Keeps the base position but replaces the size with GetSize; both tuple items are the
        /// same rectangle.
        /// </summary>
        public override Tuple<RectangleF, RectangleF> GetDestinationRectangle(bool recalculate = false, float scale = 1f)
        {
            var size = GetSize();
            var point = base.GetDestinationRectangle().Item1.Position;
            var rectangle = new RectangleF() { X = point.X, Y = point.Y, Width = size.X, Height = size.Y };

            return new Tuple<RectangleF, RectangleF>(rectangle, rectangle);
        }

        /// <summary>
        /// Draws nothing for a RequiresBeaten bird unless the cached purchase flag is set and the
        /// game is beaten.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            var requiresPremium = this.Bird.RequiresBeaten;
            bool hasPremum = this._hasPremium;
            if (requiresPremium && !hasPremum)
            {
                return;
            }

            if (requiresPremium && !_isBeaten())
            {
                return;
            }
            // Children take the button's DrawingOffset before base.Draw so they move with it.
            CharacterImage.DrawingOffset = DrawingOffset;
            Title.DrawingOffset = DrawingOffset;
            SubTitle.DrawingOffset = DrawingOffset;
            base.Draw(s);
        }

        /// <summary>
        /// Width is the image plus the wider label; height is the taller of the image and the two
        /// stacked labels. E.g. image 64×64, title 200×30, subtitle 250×20 gives 314×64.
        /// </summary>
        public override Vector2 GetSize()
        {
            var imageSize = CharacterImage.GetSize();
            var titleSize = Title.GetSize();
            var subTitleSize = SubTitle.GetSize();
            var x = imageSize.X + (Math.Max(titleSize.X, subTitleSize.X));
            var y = Math.Max(imageSize.Y, titleSize.Y + subTitleSize.Y);
            return new Vector2(x, y);
        }
    }
}
