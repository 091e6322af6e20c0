/*
 * Forms the base of a tree of anchored UI controls. Each control places itself inside its parent's
 * rectangle, or inside the camera's world-pixel view when it has no parent, and draws its visible
 * children. Update first dispatches click, tap, hardware-back and key events from the human
 * player's input for that game time. It then updates shown children and advances animated
 * properties such as the scale tween. Setting visibility cascades down the tree, and a control
 * answers input only while it and all its ancestors read as shown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended;
using System.Linq;

namespace BrimeLio.Games.BaseClasses.Portable.UI
{
    public abstract class UIControl
    {
		/// <summary>
		/// Returns the unscaled width and height in the units of the parent rectangle.
		/// GetDestinationRectangle uses it for both placement and size.
		/// </summary>
		public abstract Vector2 GetSize();

		public enum StateEnum
		{
			None,
			Tapped
		}

		/// <summary>
		/// Serves as Anchor, the point of the parent rectangle a control attaches to. It also
		/// serves as Origin, the point of the control placed there.
		/// </summary>
		public enum AnchorPointEnum
		{
		    TopLeft,
		    TopCenter,
		    TopRight,

            BottomLeft,
		    BottomCenter,
		    BottomRight,

            LeftCenter,
		    RightCenter,
		    Center
		}

        AnimatedProperty<float> _drawingScaleTween;
        /// <summary>
        /// A tween assigned while the control is shown starts at once. Otherwise it starts the next
        /// time IsHidden turns false. While it plays, Update copies its value into DrawingScale.
        /// </summary>
        public virtual AnimatedProperty<float> DrawingScaleTween
        {
            get { return _drawingScaleTween; }
            set
            {
                _drawingScaleTween = value;
                if (!IsHidden) _drawingScaleTween?.Play();
            }
        }
        public StateEnum State { get; set; }
        public List<UIControl> Children { get; set; }
        public PhysicsGame PhysicsGame { get; private set; }
        public AnchorPointEnum Anchor { get; set; }
        Vector2 _topLeftMargin;
        public virtual Vector2 TopLeftMargin 
        {
            get { return _topLeftMargin; }
            set { _topLeftMargin = value; }
        }
        Vector2 _bottomRightMargin;
        public virtual Vector2 BottomRightMargin 
        {
            get { return _bottomRightMargin; }
            set { _bottomRightMargin = value; }
        }
        Vector2 _offset;
        public virtual Vector2 Offset 
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// _isHidden starts true, so every control begins hidden. _delayIsHidden keeps IsHidden
        /// reading true after a control with a scale tween is shown, until that control's next
        /// Update ends. It is therefore neither drawn nor clickable before its tween has set
        /// DrawingScale.
        /// </summary>
        bool _isHidden = true;
        bool _delayIsHidden;

        /// <summary>
        /// This reads _isHidden directly and ignores the delay, so a just-shown control still gets
        /// the Update that clears its delay.
        /// </summary>
        public bool ShouldUpdate { get { return !_isHidden; } }
        public virtual bool IsHidden
        {
            get { return _delayIsHidden ? true : _isHidden; }
            set
            {
                // Comparing with _isHidden, not with the getter, means a repeated value neither
                // re-cascades to children nor restarts the tween.
                if (value == _isHidden) return;
                // Only showing a control that has a tween is delayed. Hiding takes effect at once.
                if (DrawingScaleTween != null && !value && value != _isHidden)
                    _delayIsHidden = true;
                _isHidden = value;
                // Each child receives the parent's value, so a child hidden on its own is shown
                // again when its parent is shown.
                foreach (var c in Children)
                    c.IsHidden = value;
                if (!_isHidden) DrawingScaleTween?.Play();
            }
        }
        
        public List<TouchLocation> Touches { get; set; }

        public UIControl Parent { get; set; }
        public Vector2 _drawingOffset = new Vector2();
        public Vector2 DrawingOffset
        {
            get { return _drawingOffset; }
            set { _drawingOffset = value; }
        }
        public float DrawingAlpha { get; set; }
        public Angle DrawingRotation { get; set; }
        public float DrawingScale { get; set; }

        public AnchorPointEnum? Origin { get; private set; }

        public UIControl(PhysicsGame game, AnchorPointEnum anchor, UIControl parent, AnchorPointEnum? origin = null, Vector2? topLeftMargin = null, Vector2? bottomRightMargin = null, Vector2? offset = null)
        {
            AnimatedProperties = new List<Func<IUpdateable>>();
            PhysicsGame = game;
            Anchor = anchor;
            Origin = origin;

            Parent = parent;
            _topLeftMargin = topLeftMargin ?? Vector2.Zero;
            _bottomRightMargin = bottomRightMargin ?? Vector2.Zero;

            _offset = offset ?? new Vector2();
            Children = new List<UIControl>();
            Touches = new List<TouchLocation>();
            DrawingAlpha = 1.0f;
            DrawingScale = 1.0f;
            DrawingRotation = new Angle(0, AngleType.Degree);
        }

        /// <summary>
        /// Walks up the Parent chain from this control. It returns false as soon as any link reads
        /// hidden, including a delayed show, and returns true after passing the root.
        /// </summary>
        public bool IsVisibleOnScreen()
        {
            var parent = this;
            while (parent != null)
            {
                if (parent.IsHidden) return false;
                parent = parent.Parent;
            }
            return true;
        }

        public virtual void Draw(SpriteBatch s)
        {
            foreach (var child in Children.Where(c => !c.IsHidden))
            {
                child.Draw(s);
            }
        }

        /// <summary>
        /// Input events for this game time are shared by all controls. Setting IsHandled consumes
        /// an event, so later controls skip it.
        /// </summary>
        void HandleEvents(GameTime gameTime)
        {
            if (!IsVisibleOnScreen()) return;

            var inputEvents = PhysicsGame.HumanPlayer.GetInputEventsForGameTime(gameTime);

            if (OnClick != null)
            {
                // The hit test uses the unscaled rectangle (Item1). At most one click fires per
                // Update, and a released mouse button wins over a tap.
                var controlRectangle = GetDestinationRectangle();
                var mouseButtonEvents = from m in inputEvents.OfType<MouseButtonEvent>()
                                        where !m.IsHandled && m.State == MouseButtonState.Released && controlRectangle.Item1.Contains(m.PixelWorldPosition)
                                        select m;
                var touchEvents = from t in inputEvents.OfType<TouchscreenInputEvent>()
                                  where !t.IsHandled && t.IsTap && controlRectangle.Item1.Contains(t.PixelWorldPosition)
                                  select t;
                if (mouseButtonEvents.Any())
                {
                    var mbe = mouseButtonEvents.FirstOrDefault();
                    OnClick(gameTime, mbe);
                    mbe.IsHandled = true;
                }
                else if (touchEvents.Any())
                {
                    var te = touchEvents.FirstOrDefault();
                    OnClick(gameTime, te);
                    te.IsHandled = true;
                }
            }

            if (OnHardwareBackButton != null)
            {
                // Only the first unhandled Back button event is passed on, and it is then
                // consumed.
                var hie = inputEvents.OfType<HardwareInputEvent>().FirstOrDefault(e => !e.IsHandled && e.Button == HardwareButtons.Back);
                if (hie != null)
                {
                    OnHardwareBackButton(gameTime, hie);
                    hie.IsHandled = true;
                }
            }

            if (OnKeyPress != null)
            {
                // Every keyboard event for this time is passed at once, whether handled or not.
                // None is marked handled here.
                var keyboardEvents = inputEvents.OfType<KeyboardInputEvent>().ToArray();
                if (keyboardEvents.Any())
                {
                    OnKeyPress(gameTime, keyboardEvents);
                }
            }

        }

        public Action<GameTime, InputEvent> OnClick { get; set; }
        public Action<GameTime, HardwareInputEvent> OnHardwareBackButton { get; set; }
        public Action<GameTime, KeyboardInputEvent[]> OnKeyPress { get; set; }
        public Action<GameTime, InputEvent> OnHeld { get; set; }

        /// <summary>
        /// The scale tween is registered on the first Update only. The generator re-reads
        /// DrawingScaleTween each frame, so a tween replaced later is still advanced. A tween first
        /// assigned after that Update, when none existed before, is not added here.
        /// </summary>
        bool _firstUpdate = true;
        protected List<Func<IUpdateable>> AnimatedProperties { get; private set; }
        public virtual void Update(GameTime gameTime)
        {
            HandleEvents(gameTime);

            if (_firstUpdate)
            {
                _firstUpdate = false;
                if (DrawingScaleTween != null) AnimatedProperties.Add(() => DrawingScaleTween);
            }
            // Iterating over a copy lets a child add or remove siblings during its Update without
            // breaking the loop.
            foreach (var child in Children.ToList().Where(c => c.ShouldUpdate))
            {
                child.Update(gameTime);
            }
            foreach (var propertyGenerator in AnimatedProperties)
            {
                var property = propertyGenerator();
                // Properties advance by the elapsed time in seconds, and a generator returning
                // null is skipped.
                property?.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            if (DrawingScaleTween != null && DrawingScaleTween.IsPlaying)
            {
                DrawingScale = DrawingScaleTween.TweenedValue;
            }
            // The delay is cleared only after DrawingScale has taken the tween value, which ends
            // the one-Update hold set by IsHidden.
            if (_delayIsHidden) _delayIsHidden = false;

        }

        /// <summary>
        /// Returns the unscaled rectangle and a copy scaled about its centre. Ancestors are
        /// resolved recursively, but only their unscaled rectangle bounds this control.
        /// </summary>
        public virtual Tuple<RectangleF,RectangleF> GetDestinationRectangle(bool recalculate = false, float scale = 1)
        {
            RectangleF? unscaled;
            RectangleF r = Parent == null ? PhysicsGame.Camera.ConvertScreenToWorldPixel() : Parent.GetDestinationRectangle(scale:scale).Item1;     
            Vector2 pos;
            Vector2 size = GetSize();
            Vector2 halfsize = new Vector2(size.X / 2, size.Y / 2);

            // pos starts as the anchor point minus half the size, which is the top-left corner if
            // the control were centred there. Left anchors add TopLeftMargin.X and right anchors
            // subtract BottomRightMargin.X. Top anchors and the left/right centre anchors add
            // TopLeftMargin.Y, bottom anchors subtract BottomRightMargin.Y, and Offset is always
            // added.
            switch (Anchor)
            {
                case AnchorPointEnum.TopLeft:
                    pos = new Vector2(r.Left - halfsize.X + TopLeftMargin.X + Offset.X, r.Top - halfsize.Y + TopLeftMargin.Y + Offset.Y);
                    // Origin defaults to the Anchor the first time and then stays, because it has
                    // only a private setter. Later Anchor changes keep that first origin.
                    Origin = Origin ?? AnchorPointEnum.TopLeft;
                    break;
                case AnchorPointEnum.TopCenter:
                    pos = new Vector2(r.Center.X - halfsize.X + Offset.X, r.Top - halfsize.Y + TopLeftMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.TopCenter;
                    break;
                case AnchorPointEnum.TopRight:
                    pos = new Vector2(r.Right - halfsize.X - BottomRightMargin.X + Offset.X, r.Top - halfsize.Y + TopLeftMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.TopRight;
                    break;
                case AnchorPointEnum.LeftCenter:
                    pos = new Vector2(r.Left - halfsize.X + TopLeftMargin.X + Offset.X, r.Center.Y - halfsize.Y + TopLeftMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.LeftCenter;
                    break;
                case AnchorPointEnum.Center:
                    pos = new Vector2(r.Center.X - halfsize.X + Offset.X, r.Center.Y - halfsize.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.Center;
                    break;
                case AnchorPointEnum.RightCenter:
                    pos = new Vector2(r.Right - halfsize.X - BottomRightMargin.X + Offset.X, r.Center.Y - halfsize.Y + TopLeftMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.RightCenter;
                    break;
                case AnchorPointEnum.BottomLeft:
                    pos = new Vector2(r.Left - halfsize.X + TopLeftMargin.X + Offset.X, r.Bottom - halfsize.Y - BottomRightMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.BottomLeft;
                    break;
                case AnchorPointEnum.BottomCenter:
                    pos = new Vector2(r.Center.X - halfsize.X + Offset.X, r.Bottom - halfsize.Y - BottomRightMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.BottomCenter;
                    break;
                case AnchorPointEnum.BottomRight:
                    pos = new Vector2(r.Right - halfsize.X - BottomRightMargin.X + Offset.X, r.Bottom - halfsize.Y - BottomRightMargin.Y + Offset.Y);
                    Origin = Origin ?? AnchorPointEnum.BottomRight;
                    break;
                default:
                    // Reached only for values outside the enum, such as a cast integer.
                    throw new NotImplementedException();
            }

            // The shift moves the origin point of the control onto the anchor. Example: parent
            // (0,0,800,600), size (100,50), BottomCenter, BottomRightMargin.Y 20. pos becomes
            // (350,555), and the origin shift of (0,-25) gives (350,530,100,50), whose bottom is
            // 20 above the parent's.
            switch (Origin)
            {
                case AnchorPointEnum.TopLeft:
                    pos += new Vector2(halfsize.X, halfsize.Y);
                    break;
                case AnchorPointEnum.TopCenter:
                    pos += new Vector2(0, halfsize.Y);
                    break;
                case AnchorPointEnum.TopRight:
                    pos += new Vector2(-halfsize.X, halfsize.Y);
                    break;
                case AnchorPointEnum.LeftCenter:
                    pos += new Vector2(halfsize.X, 0);
                    break;
                case AnchorPointEnum.Center:
                    pos += new Vector2(0,0);
                    break;
                case AnchorPointEnum.RightCenter:
                    pos += new Vector2(-halfsize.X, 0);
                    break;
                case AnchorPointEnum.BottomLeft:
                    pos += new Vector2(halfsize.X, -halfsize.Y);
                    break;
                case AnchorPointEnum.BottomCenter:
                    pos += new Vector2(0, -halfsize.Y);
                    break;
                case AnchorPointEnum.BottomRight:
                    pos += new Vector2(-halfsize.X, -halfsize.Y);
                    break;
                default:
                    throw new NotImplementedException();
            }
            unscaled = new RectangleF(pos.X, pos.Y, size.X, size.Y);
            // Example: unscaled (350,530,100,50) at scale 0.5 becomes 50 by 25 around the same
            // centre (400,555). That gives (375,542.5,50,25).
            if (scale != 1)
            {
                var width = unscaled.Value.Width * scale;
                var height = unscaled.Value.Height * scale;
                var x = unscaled.Value.Center.X - (0.5f * width);
                var y = unscaled.Value.Center.Y - (0.5f * height);

                return new Tuple<RectangleF,RectangleF>(unscaled.Value, new RectangleF(x, y, width, height));
            }
            // With scale 1 both items hold the same rectangle.
            return new Tuple<RectangleF,RectangleF>(unscaled.Value, unscaled.Value);
        }
    }
}
