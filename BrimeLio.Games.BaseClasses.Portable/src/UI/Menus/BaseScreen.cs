using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Tweening;
#if UNITY_STANDALONE || UNITY_ANDROID || UNITY_IOS
using BrimeLio.Games.BaseClasses.Unity;
#else
using BrimeLio.Games.BaseClasses.Portable;
#endif

namespace BrimeLio.Games.BaseClasses.Portable.UI.Menus
{
    /// <summary>
    /// A parent object for all screens used by your game.
    /// </summary>
    public abstract class BaseScreen<GAME> : UIControl where GAME : PhysicsGame
    {
        protected static Texture2D _menuUnderlay;


        public abstract string UnderlayAssetName { get; }

        public BaseScreen(GAME game, 
            AnchorPointEnum anchor, 
            UIControl parent, 
            AnchorPointEnum? origin = null, 
            Vector2? topLeftMargin = null, 
            Vector2? bottomRightMargin = null, 
            Vector2? offset = null) : base(game, anchor, parent, origin, topLeftMargin, bottomRightMargin, offset)
        {
            Game = game;
            Padding = 0f;

            if (ShowUnderlay && _menuUnderlay == null && !string.IsNullOrEmpty(UnderlayAssetName))
            {
                _menuUnderlay = game.Content.Load<Texture2D>(UnderlayAssetName);
            }

            var deviceModel = Game.DeviceInfo.Model ?? string.Empty;
            if (deviceModel.StartsWith("iPhone X", StringComparison.Ordinal))
            {
                TopLeftMargin = new Vector2(32, 64);
                BottomRightMargin = new Vector2(32, 64);
            }
            else
            {
                TopLeftMargin = new Vector2(32, 8);
                BottomRightMargin = new Vector2(32, 16);
            }
        }

        private TextLabel _popupMessage;
        /// <summary>
        /// Get or sets the popup message text label, used to display messages on the
        /// paused, victory, and main menu screens.
        /// </summary>
        public TextLabel PopupMessage
        {
            get
            {
                if (_popupMessage == null)
                {
                    PopupMessage = new TextLabel(PhysicsGame, AnchorPointEnum.Center, PopupMessageFont, string.Empty, 
                        Color.White, this, margin: Vector2.Zero, offset: PopupMessageOffset);
                    Children.Add(PopupMessage);
                }
                return _popupMessage;
            }
            set
            {
                _popupMessage = value;
            }
        }

        public virtual SpriteFont PopupMessageFont
        {
            get
            {
                throw new NotImplementedException("PopupMessageFont is not defined.");
            }
        }

        public virtual Vector2 PopupMessageOffset { get { return new Vector2(0, -128); } }

        private PropertyTween<float> _popupMessageScaleTween;
        private bool _newAnimation;
        private float _displayMessageDurationMS;
        private Action _callback;
        /// <summary>
        /// Animates the Popup Message.
        /// </summary>
        /// <param name="message"></param>
        public void AnimatePopupMessage(string message, float displayMessageDurationMS, Color color, Action callback = null, EasingFunction easingFunction = null)
        {
            _callback = callback;
            PopupMessage.Color = color;
            if (PopupMessage.Label != message)
            {
                _newAnimation = true;
                _displayMessageDurationMS = displayMessageDurationMS;
                PopupMessage.Label = message;
                PopupMessage.DrawingScale = 0.01f;
                // Use a function delegate and a method callback to perform the tween.
                _popupMessageScaleTween = new PropertyTween<float>(
                                        () => PopupMessage.DrawingScale,
                                        (scale) => { PopupMessage.DrawingScale = scale; },
                                        1.0f,
                                        0.50f,
                                        easingFunction == null ? EasingFunctions.BounceOut : easingFunction);
                _popupMessageScaleTween.Play();
            }
        }

        /// <summary>
        /// Updates the BaseScreen state.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (_newAnimation)
            {
                _newAnimationStartTime = gameTime.TotalGameTime.TotalMilliseconds;
                _animationElapsedTime = 0;
                _popupMessage.IsHidden = false;
                _newAnimation = false;
            }
            if (_popupMessage != null && !string.IsNullOrEmpty(_popupMessage.Label))
            {
                _popupMessageScaleTween.Update(gameTime.GetElapsedSeconds());
                _animationElapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                var endTime = _newAnimationStartTime + _displayMessageDurationMS;
                if (gameTime.TotalGameTime.TotalMilliseconds > endTime)
                {
                    _popupMessage.IsHidden = false;
                    _popupMessage.Label = string.Empty;
                    _callback?.Invoke();
                }
            }
        }

        private double _newAnimationStartTime;
        private double _animationElapsedTime;
        public override Vector2 TopLeftMargin
        {
            get => base.TopLeftMargin + new Vector2(0, BannerAdWorldPixelHeight);
            set => base.TopLeftMargin = value;
        }

        public GAME Game { get; private set; }

        public virtual Vector2 UnderlayTopLeftMargin
        {
            get
            {
                return new Vector2(16, 16 + BannerAdWorldPixelHeight);
            }
        }

        public virtual Vector2 UnderlayBottomRightMargin
        {
            get
            {
                return new Vector2(16, 16);
            }
        }

        public float Padding { get; }

        /// <summary>
        /// Get the banner ad height in world pixels.
        /// </summary>
        public float BannerAdWorldPixelHeight 
        { 
            get
            {
                return BannerAdScreenPixelHeight / PhysicsGame.Zoom;
            }
        }

        private float BannerAdScreenPixelHeight
        {
            get
            {
                if (PhysicsGame == null)
                {
                    return 0;
                }
                if (PhysicsGame.AdsProvider == null || !PhysicsGame.AdsProvider.ShowBannerAd)
                {
                    return 0;
                }
                return PhysicsGame.AdsProvider.BannerAdPixelHeight;
            }
        }

        public override Vector2 GetSize()
        {
            var screen = PhysicsGame.Window.ClientBounds;
            float inverseZoom = 1.0f / PhysicsGame.Camera.Zoom;
            var windowRect = new RectangleF(0, 0, screen.Width * inverseZoom, screen.Height * inverseZoom);
            return new Vector2(windowRect.Width - TopLeftMargin.X - BottomRightMargin.X, windowRect.Height - TopLeftMargin.Y - BottomRightMargin.Y);
        }

        public virtual bool ShowUnderlay { get { return true; } }

        public override void Draw(SpriteBatch s)
        {
            Rectangle r = Rectangle.Empty;
            if (ShowUnderlay && _menuUnderlay != null)
            {
                // Only calculate the world rectangle once per call
                r = PhysicsGame.Camera.ConvertScreenToWorldPixel();
                // Correct the underlay height so that any banner ad view can be seen at the bottom of the screen.
                RectangleF underlayRect = new RectangleF(r.Left + UnderlayTopLeftMargin.X, r.Top + UnderlayTopLeftMargin.Y,
                                                           r.Width - UnderlayBottomRightMargin.X - UnderlayTopLeftMargin.X,
                                                           r.Height - UnderlayTopLeftMargin.Y - UnderlayBottomRightMargin.Y);
                s.Draw(_menuUnderlay, underlayRect.ToRectangle(), Color.Black);
            }
            base.Draw(s);
            if (BannerAdScreenPixelHeight > 0)
            {
                // If we don't have a world rectangle, generate it now.
                if (r == Rectangle.Empty) r = PhysicsGame.Camera.ConvertScreenToWorldPixel();
                var topLeftCorner = new Vector2(r.Left - 5, r.Top - 5);
                s.FillRectangle(topLeftCorner, new Size2(r.Width + 20, BannerAdWorldPixelHeight + 5), Color.Black);
            }
        }
    }
}
