/*
 * Defines concrete controls on top of UIControl: images, animated images, buttons, multi-state
 * toggles, panels, text labels, and a label that counts a value toward a target. Each control
 * reports its size through GetSize and draws into a rectangle from GetDestinationRectangle. Panel
 * copies its parent's layout settings; every other control takes one margin and passes it as both
 * the top-left and the bottom-right margin. Text labels remeasure and cache their size whenever
 * their text is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Tweening;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BaseClasses.Portable.UI
{

    public class AnimatedImage : UIControl
    {
        public AnimatedImage(PhysicsGame game, AnchorPointEnum anchor, ITextureAnimation animation, UIControl parent, AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null)
            : base(game, anchor, parent, origin, margin, margin, offset)
        {
            Animation = animation;
        }

        public ITextureAnimation Animation { get; set; }

        private float _scale = 1;

        /// <summary>
        /// This class leaves the scale at 1, so the size is the animation's own frame size.
        /// </summary>
        public override Vector2 GetSize()
        {
            return new Vector2(Animation.Width * _scale, Animation.Height * _scale);
        }
        public override void Update(GameTime gameTime)
        {
            Animation.PlayAnimation(gameTime);
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch s)
        {
            var dims = GetDestinationRectangle(false);
            // The rectangle handed to the animation starts at the destination's center, not its
            // corner. A 40x20 destination at (100,50) gives position (120,60) and size 40x20, and
            // DrawingOffset is then added.
            var centerX = dims.Item1.Position.X + (dims.Item1.Width / 2);
            var centerY = dims.Item1.Position.Y + (dims.Item1.Height / 2);
            var finalRectangle = new MonoGame.Extended.RectangleF(new MonoGame.Extended.Point2(centerX, centerY), dims.Item1.Size);
            finalRectangle.Position = finalRectangle.Position + DrawingOffset;
            Animation.Draw(s, finalRectangle.ToRectangle(), Animation.Color, 0, SpriteEffects.None);
            base.Draw(s);
        }
    }
    public class Button : UIControl
    {
        /// <summary>
        /// Plain textures are wrapped in StaticTextureAnimation and a null texture stays null, so a
        /// missing tapped texture makes the button draw nothing while tapped.
        /// </summary>
        public Button(PhysicsGame game, AnchorPointEnum anchor, Texture2D texture, UIControl parent, AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null, Texture2D tappedTexture = null, SpriteEffects spriteEffects = SpriteEffects.None) : 
            this(game, anchor, texture == null ? null : new StaticTextureAnimation(texture), parent, origin, margin, offset, tappedTexture == null ? null : new StaticTextureAnimation(tappedTexture), spriteEffects)
        {
        }

        public Button(PhysicsGame game, AnchorPointEnum anchor, ITextureAnimation texture, UIControl parent, AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null, ITextureAnimation tappedTexture = null, SpriteEffects spriteEffects = SpriteEffects.None)
            : base(game, anchor, parent, origin, margin, margin, offset)
        {
            // Both keys exist even when a value is null, so lookups by None or Tapped never throw;
            // Draw and GetSize check for null instead.
            Textures = new Dictionary<StateEnum, ITextureAnimation> { { StateEnum.None, texture }, { StateEnum.Tapped, tappedTexture } };
            SpriteEffects = spriteEffects;
        }

        protected SpriteEffects SpriteEffects { get; set; }
        public bool CanHold { get; set; }

        public Dictionary<StateEnum, ITextureAnimation> Textures { get; private set; }

        public override Vector2 GetSize()
        {
            // Size always comes from the untapped texture, whatever the current State; a button
            // without one reports zero size.
            if (Textures[StateEnum.None] == null) return Vector2.Zero;
            return new Vector2(Textures[StateEnum.None].Width, Textures[StateEnum.None].Height);
        }

        public override void Draw(SpriteBatch s)
        {
            if (!IsHidden && Textures[State] != null)
            {
                // Uses the second rectangle of the pair, computed with DrawingScale. White scaled
                // by DrawingAlpha fades the texture without tinting it.
                var dims = GetDestinationRectangle(false, DrawingScale);
                var pureRect = dims.Item2;

                Textures[State].Draw(
                    s,
                    pureRect.ToRectangle(),
                    Color.White * DrawingAlpha,
                    DrawingRotation.Radians,
                    SpriteEffects
                );
            }
            // Base drawing runs even when the button is hidden or its current state has no
            // texture.
            base.Draw(s);
        }
    }
    /// <summary>
    /// A UI element that draws an image.
    /// </summary>
    public class Image : UIControl
    {
        public Image(PhysicsGame game, AnchorPointEnum anchor, Texture2D imageTexture, UIControl parent, AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null)
            : base(game, anchor, parent, origin, margin, margin, offset)
        {
            ImageTexture = imageTexture;
        }

        public Texture2D ImageTexture { get; set; }

        public override Vector2 GetSize()
        {
            return new Vector2(ImageTexture.Width, ImageTexture.Height);
        }
        public override void Draw(SpriteBatch s)
        {
            // Drawn at full opacity with no rotation or scale; unlike Button, it ignores
            // DrawingAlpha and DrawingRotation.
            s.Draw(ImageTexture, GetDestinationRectangle(false).Item1.ToRectangle(), Color.White);
            base.Draw(s);
        }
    }
    public class Panel : UIControl
    {
        /// <summary>
        /// Copies every layout setting from the parent and reports the parent's size, so it lays
        /// out with the same settings and size as its parent.
        /// </summary>
        public Panel(UIControl parent) : base(parent.PhysicsGame, parent.Anchor, parent, parent.Origin, parent.TopLeftMargin, parent.BottomRightMargin, parent.Offset)
        {
        }
        public override Vector2 GetSize()
        {
            return Parent.GetSize();
        }
    }
    public class TextLabel : UIControl
    {
        private string _label;
        private Vector2? _cachedSize;

        public TextLabel(PhysicsGame game, AnchorPointEnum anchor, SpriteFont font, string label, Color color, UIControl parent, AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null)
            : base(game, anchor, parent, origin, margin, margin, offset)
        {
            Font = font;
            // Font is assigned before Label because setting Label measures the text with Font
            // straight away.
            Label = label;
            Color = color;
        }

        public SpriteFont Font { get; set; }
        public virtual string Label
        {
            get { return _label; }
            set { _label = value; CalculateSize(); }
        }
        public Color Color { get; set; }
        public override Vector2 GetSize()
        {
            if (!_cachedSize.HasValue)
            {
                CalculateSize();
            }
            return _cachedSize.Value;
        }
        private void CalculateSize()
        {
            // A null label is measured as the placeholder "test", so layout still reserves
            // text-sized space.
            _cachedSize = Font.MeasureString(Label ?? "test");
        }
        public override void Draw(SpriteBatch s)
        {
            var rects = GetDestinationRectangle(true);
            var pureRect = rects.Item2;
            // Zeroing the copy's position makes its Center equal half its size. The text goes to
            // the rectangle's center with that half size as origin, so rotation and scale pivot on
            // the label's middle. For example, a 60x16 rectangle at (10,20) draws at (40,28) with
            // origin (30,8), plus DrawingOffset.
            pureRect.Position = MonoGame.Extended.Point2.Zero;
            s.DrawString(Font, Label ?? string.Empty, rects.Item2.Position + pureRect.Center + DrawingOffset, Color * DrawingAlpha, DrawingRotation.Radians, new Vector2(pureRect.Center.X, pureRect.Center.Y), DrawingScale, SpriteEffects.None, 0.0f);
            base.Draw(s);
        }
    }

    public class ToggleButton : UIControl
    {
        /// <summary>
        /// One option button per state, drawn by the toggle itself. A click on the toggle moves it
        /// to the next state before any other click handler reads it.
        /// </summary>
        public ToggleButton(int stateCount, int defaultState, PhysicsGame game, AnchorPointEnum anchor, ITextureAnimation[] stateTextures, UIControl parent, AnchorPointEnum? origin = null, Vector2? margin = null, Vector2? offset = null)
            : base(game, anchor, parent, origin, margin, margin, offset)
        {
            StateCount = stateCount;
            DefaultState = defaultState;
            CurrentState = defaultState;
            // Each texture becomes one option button owned by this toggle, so the number of
            // options follows the texture array, not stateCount.
            Buttons = stateTextures.Select(t => (Button)new ToggleButtonOption(game, t, this)).ToArray();
            OnClick += ButtonTapped;
        }

        protected virtual void NextState()
        {
            // Wraps to the first state: with 3 states, state 2 moves to 0.
            CurrentState = (CurrentState + 1) % StateCount;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Only the current state's option is drawn, and it is drawn after the base drawing.
            Buttons[CurrentState].Draw(s);
        }
        public override void Update(GameTime gameTime)
        {
            foreach (var b in Buttons)
            {
                // Every option updates each frame, not just the visible one; null entries and
                // those whose ShouldUpdate is false are skipped.
                if (b != null && b.ShouldUpdate)
                {
                    b.Update(gameTime);
                }
            }
            base.Update(gameTime);
        }
        public override Microsoft.Xna.Framework.Vector2 GetSize()
        {
            try
            {
                return Buttons[CurrentState].GetSize();
            }
            catch (IndexOutOfRangeException)
            {
                // An out-of-range state falls back to DefaultState instead of failing, and this
                // reset happens only when the size is requested.
                CurrentState = DefaultState;
                return Buttons[CurrentState].GetSize();
            }
        }
        public int CurrentState { get; set; }
        protected int DefaultState { get; private set; }
        protected Button[] Buttons { get; private set; }
        public int StateCount { get; private set; }

        private void ButtonTapped(GameTime gameTime, InputEvent inputEvent)
        {
            NextState();
        }
    }

    public class TweenedTextLabel<S> : TextLabel where S : struct
    {
        private float _durationSeconds;
        private EasingFunction _easingFunction;
        private float _startDelaySeconds;
        private AnimatedProperty<S> _animatedLabelValue;
        private S _targetValue;
        private string _formatString;
        private S _initialValue;

        public TweenedTextLabel(
               PhysicsGame game,
               AnchorPointEnum anchor,
               SpriteFont spriteFont,
               string label,
               Color color,
               UIControl parent,
               float durationSeconds,
               EasingFunction easingFunction,
               S initialValue = default(S),
               string formatString = null,
               float startDelaySeconds = 0.0f,
               Action onComplete = default(Action),
               AnchorPointEnum? origin = null,
               Vector2? margin = null,
               Vector2? offset = null) : base(game, anchor, spriteFont, label, color, parent, origin, margin, offset)
        {
            _durationSeconds = durationSeconds;
            _easingFunction = easingFunction;
            _startDelaySeconds = startDelaySeconds;
            _formatString = formatString;
            _initialValue = initialValue;
            _onComplete = onComplete;
            // Registers a lambda rather than the instance because TargetLabelValue replaces the
            // instance on each set; readers see the latest one, or null before the first set.
            AnimatedProperties.Add(() => _animatedLabelValue);

        }

        public S TargetLabelValue
        {
            get { return _targetValue; }
            set
            {
                _targetValue = value;

                // Each new target restarts the count from the initial value, not from the value
                // now shown, and the old animation is stopped first.
                if (_animatedLabelValue != null && _animatedLabelValue.IsPlaying)
                    _animatedLabelValue.Stop();
                // Only the entering half is configured: exit duration and exit delay are zero, and
                // both exit values are default(S).
                _animatedLabelValue = new AnimatedProperty<S>(
                                 _durationSeconds,
                                 0,
                                 _targetValue,
                                 new S(),
                                 _initialValue,
                                 new S(),
                                 _easingFunction,
                                 _easingFunction,
                                 _startDelaySeconds,
                                 0);

                // Every new animation gets the same completion action, so it fires once for each
                // target whose count runs to its end.
                _animatedLabelValue.Play(_onComplete);
            }
        }

        private Action _onComplete;
        public override void Draw(SpriteBatch s)
        {
            // The label text follows the count, and shows the target value once the count ends.
            if(_animatedLabelValue != null)
            {
                if (String.IsNullOrEmpty(_formatString))
                {
                    // Assigning Label remeasures the text on every frame while an animation
                    // exists.
                    Label = _animatedLabelValue.TweenedValue.ToString();
                }
                else
                {
                    
                    // Example: the format "Score: {0}" with a tweened value of 42 shows "Score:
                    // 42".
                    Label = String.Format(_formatString, _animatedLabelValue.TweenedValue);
                }
            }

            base.Draw(s);
        }
    }
}
