/*
 * Shows one local high score as a row: the character used, as an animated image, and the score as
 * text anchored at the right. The HighScore setter keeps both children in step whenever a
 * different score object is assigned. Width is fixed at 1000, with the height taken from the
 * taller child.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.UI;
using BrimeLio.Games.BirdVsDrone.Portable;
using BrimeLio.Games.BirdVsDrone.Portable.Characters;

namespace BrimeLio.Games.BirdVsDrone.Controls
{
    public class LocalHighScorePanel : Button
    {
        private LocalHighScore _highScore;

        public LocalHighScore HighScore
        {
            get { return _highScore; }
            set
            {
                // Assigning the same object again changes nothing.
                if (_highScore != value)
                {
                    _highScore = value;
                    // Null on the constructor's first assignment, which runs before the children
                    // exist; the constructor then builds them from HighScore itself.
                    if (CharacterImage != null)
                    {
                        var oldValue = CharacterImage.Animation;
                        // Looks the character up among PlayerCharacters by CharacterUsed; if the
                        // result is not a BirdCharacter, "as" yields null and the call throws.
                        // Rotation speed and direction carry over from the old animation, so a new
                        // score does not change the spin.
                        CharacterImage.Animation = (GameCharacters<GameCharacter>.GetCharacter(typeof(BirdVsDrone.Portable.Characters.PlayerCharacters), 
                            HighScore.CharacterUsed) as BirdCharacter).GetTextureAnimation(PhysicsGame.Content);
                        CharacterImage.Animation.RotationsPerSecond = oldValue.RotationsPerSecond;
                        CharacterImage.Animation.RotateClockwise = oldValue.RotateClockwise;
                    }

                    if (Title != null)
                    {
                        // The n0 format adds group separators and no decimals, e.g. 12345 becomes
                        // "12,345" in an English culture.
                        Title.Label = $"{_highScore.Score:n0}";
                    }
                    
                }
            }
        }

        public AnimatedImage CharacterImage { get; private set; }

        public TextLabel Title { get; private set; }

        public LocalHighScorePanel(
            PhysicsGame game, 
            LocalHighScore highScore,
            SpriteFont titleFont,
            UIControl.AnchorPointEnum anchor,
            UIControl parent,
            Vector2? margin = null,
            Vector2? offset = null) : base(game, anchor, (Texture2D) null, parent, 
            UIControl.AnchorPointEnum.TopLeft, margin, offset, null, SpriteEffects.None)
        {
            HighScore = highScore;
            // The image sits 64 right of its left-centre anchor; the title is pulled 256 left of
            // its right-centre anchor.
            var imageOffset = new Vector2(64, 0);
            var titleOffset = new Vector2(-256, 0);
            CharacterImage = new AnimatedImage(game, UIControl.AnchorPointEnum.LeftCenter,
                (GameCharacters<GameCharacter>.GetCharacter(
                typeof(BirdVsDrone.Portable.Characters.PlayerCharacters), HighScore.CharacterUsed) as BirdCharacter).GetTextureAnimation(game.Content), 
                this, UIControl.AnchorPointEnum.Center, null, imageOffset);
            Title = new TextLabel(game, UIControl.AnchorPointEnum.RightCenter, titleFont, 
                $"{HighScore.Score:n0}", Microsoft.Xna.Framework.Color.White, this,
                UIControl.AnchorPointEnum.TopRight, null,  titleOffset);
            Children.Add(CharacterImage);
            Children.Add(Title);
        }

        public override Tuple<RectangleF, RectangleF> GetDestinationRectangle(bool recalculate = false, float scale = 1f)
        {
            // Only unscaled layout is handled; any other scale throws.
            if (scale != 1f)
            {
                throw new NotImplementedException();
            }
            var size = GetSize();
           var point = base.GetDestinationRectangle().Item1.Position;
            var rectangle = new RectangleF() {X=point.X, Y =point.Y, Width=size.X, Height=size.Y};

            return new Tuple<RectangleF, RectangleF>(rectangle, rectangle);
        }

        public override Vector2 GetSize()
        {
            var imageSize = CharacterImage.GetSize();
            var titleSize = Title.GetSize();
            // Width is fixed whatever the children measure; only the height follows them.
            var x = 1000f;
            var y = Math.Max(imageSize.Y, titleSize.Y);
            return new Vector2(x, y);
        }

        public override void Draw(SpriteBatch s)
        {
            // Children take the panel's DrawingOffset before base.Draw so they move with it.
            CharacterImage.DrawingOffset = DrawingOffset;
            this.Title.DrawingOffset = DrawingOffset;
            base.Draw(s);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
