/*
 * Shows a volume number with a decrease button to its left and an increase button to its right.
 * The number comes from a getVolume callback each time it is needed. All three children are
 * centred on this control and spread apart by offsets computed from the label's measured width at
 * construction. The texture constructor wraps plain textures in static animations and delegates to
 * the animation constructor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using MonoGame.Extended;

namespace BrimeLio.Games.BaseClasses.Portable.UI
{
    public class VolumeControlButton : UIControl
    {
        readonly Func<int> _getVolume;
        readonly SpriteFont _volumeValueFont;
        /// <summary>
        /// Written by the Volume setter only. The label shows getVolume, not this field.
        /// </summary>
        int _volume;
        /// <summary>
        /// The X part is the gap kept between each button and the label text.
        /// </summary>
        readonly Vector2 _buttonOffset = new Vector2(5, 0);

        public VolumeControlButton(PhysicsGame game, SpriteFont volumeValueFont, UIControl parent,
            AnchorPointEnum anchor, AnchorPointEnum origin, Func<int> getVolume, Texture2D increaseTexture,
            Texture2D descreaseTexture,
            Vector2? margin = null, Vector2? offset = null,
            SpriteEffects increaseButtonSpriteEffects = SpriteEffects.None,
            SpriteEffects decreaseButtonSpriteEffects = SpriteEffects.None) : this(game, volumeValueFont, parent,
            anchor, origin, getVolume, new StaticTextureAnimation(increaseTexture),
            new StaticTextureAnimation(descreaseTexture), margin, offset,
            increaseButtonSpriteEffects, decreaseButtonSpriteEffects) { }

        public VolumeControlButton(PhysicsGame game, SpriteFont volumeValueFont, UIControl parent,
            AnchorPointEnum anchor, AnchorPointEnum origin, Func<int> getVolume,
            ITextureAnimation increaseTexture, ITextureAnimation descreaseTexture,
            Vector2? margin = null, Vector2? offset = null,
            SpriteEffects increaseButtonSpriteEffects = SpriteEffects.None,
            SpriteEffects decreaseButtonSpriteEffects = SpriteEffects.None)
            : base(game, anchor, parent, origin, null, margin, offset)
        {
            _getVolume = getVolume;
            _volumeValueFont = volumeValueFont;
            const UIControl.AnchorPointEnum buttonAnchor = AnchorPointEnum.Center;
            Decrease = new Button(game, buttonAnchor, descreaseTexture, this, offset: new Vector2(-1, 0), spriteEffects: decreaseButtonSpriteEffects);
            VolumeLabel = new TextLabel(game, AnchorPointEnum.Center, _volumeValueFont, $"{getVolume()}", Color.White, this,
                offset: new Vector2(0, 0));
            Increase = new Button(game, buttonAnchor, increaseTexture, this, offset: new Vector2(1, 0), spriteEffects: increaseButtonSpriteEffects);
            Children.Add(Decrease);
            Children.Add(VolumeLabel);
            Children.Add(Increase);

            // The offset is half the button plus half the label plus the gap. Example: a 40-wide
            // button and a 20-wide label give -35, so the button's right edge at -15 sits 5 left
            // of the label's edge at -10. Both offsets are fixed here, so a later, wider number
            // does not move the buttons.
            Decrease.Offset = new Vector2(-(
                              Decrease.GetSize().X / 2 +
                              _volumeValueFont.MeasureString(_getVolume.Invoke().ToString()).X / 2f +
                              _buttonOffset.X), -1);
            Increase.Offset = new Vector2(
                Increase.GetSize().X / 2 +
                _volumeValueFont.MeasureString(_getVolume.Invoke().ToString()).X / 2f +
                _buttonOffset.X, 0);
        }

        /// <summary>
        /// Re-reads the callback into the label text. Button offsets stay as set at construction.
        /// </summary>
        public void Refresh()
        {
            VolumeLabel.Label = _getVolume.Invoke().ToString();
        }

        public Button Decrease { get; set; }
        public TextLabel VolumeLabel { get; set; }
        public Button Increase { get; set; }

        public int Volume
        {
            get { return _volume; }
            // Storing the value also refreshes the label, but the label text comes from getVolume.
            set
            {
                _volume = value;
                Refresh();
            }
        }

        /// <summary>
        /// Width is half of each button plus twice the gap, and height is the label's measured
        /// height. Example: two 40-wide buttons give 20 + 10 + 20 = 50.
        /// </summary>
        public override Vector2 GetSize()
        {
            var increaseSize = Increase.GetSize();
            var decreaseSize = Decrease.GetSize();
            var width = increaseSize.X/2 + 2*_buttonOffset.X + decreaseSize.X/2;
            var labelSize = _volumeValueFont.MeasureString(_getVolume.Invoke().ToString());
            return new Vector2(width, labelSize.Y);
        }
    }
}
