/*
 * Keeps a 2D camera's position in Farseer simulation units, along with its rotation and zoom, and
 * builds two view matrices from them: SimView for simulation-space drawing and View for
 * pixel-space drawing. Callers set targets through Position and Rotation, or move the camera at
 * once with MoveCamera and RotateCamera. Each frame, Update decays the shake trauma and follows
 * the tracking body when tracking is on. It then snaps the position to its target, eases the
 * rotation toward its target and rebuilds both matrices through SetView. Position and rotation
 * bounds clamp only when their minimum and maximum differ. The screen and world conversions go
 * through SimProjection and SimView, so they reflect the most recent SetView call.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class Camera2D
    {
        /// <summary>
        /// Static, so constructing another camera replaces the device used by every Camera2D
        /// instance.
        /// </summary>
        private static GraphicsDevice _graphics;
        /// <summary>
        /// The Zoom setter clamps to the range MinZoom through MaxZoom, so a requested 0.01 is
        /// stored as 0.02 and 50 is stored as 20.
        /// </summary>
        private const float MinZoom = 0.02f;
        private const float MaxZoom = 20f;
        /// <summary>
        /// Stored in simulation units and read by SetView; the Position getter converts it back to
        /// display units.
        /// </summary>
        private Vector2 _currentPosition;
        private float _currentRotation;
        private float _currentZoom;
        /// <summary>
        /// Stored in simulation units together with _minPosition; clamping applies only while the
        /// two differ, and ResetCamera sets both to zero, which turns position clamping off.
        /// </summary>
        private Vector2 _maxPosition;
        /// <summary>
        /// Stored in radians; MaxRotation keeps it within 0 to Pi and MinRotation keeps
        /// _minRotation within -Pi to 0, and ResetCamera restores the full -Pi to Pi range.
        /// </summary>
        private float _maxRotation;
        private Vector2 _minPosition;
        private float _minRotation;
        private bool _positionTracking;
        private bool _rotationTracking;
        /// <summary>
        /// Update copies this straight into _currentPosition each frame, so position changes are
        /// not eased.
        /// </summary>
        private Vector2 _targetPosition;
        /// <summary>
        /// Update turns _currentRotation toward this value gradually rather than jumping to it.
        /// </summary>
        private float _targetRotation;
        private Body _trackingBody;
        /// <summary>
        /// Half the viewport size in simulation units; SetView translates by it last, so the camera
        /// position lands at the centre of the screen.
        /// </summary>
        private Vector2 _translateCenter;
        /// <summary>
        /// Orthographic projection with the origin at the top-left and Y growing downward, spanning
        /// the viewport in simulation units with depth 0 to 1.
        /// </summary>
        public Matrix SimProjection;
        public Matrix SimView;
        public Matrix View;
        /// <summary>
        /// Called by Update with the current offset and PositionOffsetInWorldPixelsTarget; the
        /// default returns the target unchanged, so the offset jumps straight to it unless a caller
        /// supplies an easing function.
        /// </summary>
        public Func<Vector2, Vector2, Vector2> GetUpdatedPositionOffsetInWorldPixels;
        /// <summary>
        /// Kept within 0 to 1 by the Trauma setter; the shake strength is its square.
        /// </summary>
        private float _trauma;
        private Random _random = new Random();
        private Vector2 _positionOffsetInWorldPixels = Vector2.Zero;
        /// <summary>
        /// Cached simulation-unit form of _positionOffsetInWorldPixels; null means it must be
        /// converted again on the next read.
        /// </summary>
        private Vector2? _positionOffsetInSimUnits;
        /// <summary>
        /// Largest shake displacement on each axis, reached only when Trauma is 1.
        /// </summary>
        private Vector2 _maxShakeOffset = new Vector2(8f, 8f);

        public Camera2D(GraphicsDevice graphics, GameWindow window = null)
        {
            // The projection and centre below are derived from this viewport, so the device must
            // already have its final viewport size.
            _graphics = graphics;

            SimProjection = Matrix.CreateOrthographicOffCenter(0f, ConvertUnits.ToSimUnits(_graphics.Viewport.Width), ConvertUnits.ToSimUnits(_graphics.Viewport.Height), 0f, 0f, 1f);
            SimView = Matrix.Identity;
            View = Matrix.Identity;
            _translateCenter = new Vector2(ConvertUnits.ToSimUnits(_graphics.Viewport.Width / 2f), ConvertUnits.ToSimUnits(_graphics.Viewport.Height / 2f));

            // Without a window, SimProjection and _translateCenter keep their initial size after a
            // resize.
            if (window != null)
            {
                // Only the projection and centre are rebuilt here; SimView and View pick up the
                // new centre at the next SetView.
                window.ClientSizeChanged += new EventHandler<EventArgs>((s, e) =>
                {
                    SimProjection = Matrix.CreateOrthographicOffCenter(0f, ConvertUnits.ToSimUnits(_graphics.Viewport.Width), ConvertUnits.ToSimUnits(_graphics.Viewport.Height), 0f, 0f, 1f);
                    _translateCenter = new Vector2(ConvertUnits.ToSimUnits(_graphics.Viewport.Width / 2f), ConvertUnits.ToSimUnits(_graphics.Viewport.Height / 2f));
                });
            }

            // Sets all state to defaults and builds the first SimView and View.
            ResetCamera();

            GetUpdatedPositionOffsetInWorldPixels = (Vector2 pos, Vector2 target) =>
            {
                return target;
            };
        }

        public Vector2 Position
        {
            get
            {
                // Returns the current position, which can lag behind a value just assigned until
                // Update or Jump2Target runs.
                return ConvertUnits.ToDisplayUnits(_currentPosition);
            }
            set
            {
                // Sets only the target position; the camera reaches it at the next Update or
                // Jump2Target.
                _targetPosition = ConvertUnits.ToSimUnits(value);
                if (_minPosition != _maxPosition)
                    Vector2.Clamp(ref _targetPosition, ref _minPosition, ref _maxPosition, out _targetPosition);
            }
        }

        public Vector2 MinPosition
        {
            get
            {
                return ConvertUnits.ToDisplayUnits(_minPosition);
            }
            set { _minPosition = ConvertUnits.ToSimUnits(value); }
        }

        public Vector2 MaxPosition
        {
            get
            {
                return ConvertUnits.ToDisplayUnits(_maxPosition);
            }
            set { _maxPosition = ConvertUnits.ToSimUnits(value); }
        }

        public float Rotation
        {
            get
            {
                return _currentRotation;
            }
            set
            {
                // Sets only the target rotation; Update turns toward it gradually, while
                // Jump2Target applies it at once.
                _targetRotation = value;
                if (_minRotation != _maxRotation)
                    _targetRotation = MathHelper.Clamp(_targetRotation, _minRotation, _maxRotation);
            }
        }

        public float MinRotation
        {
            get
            {
                return _minRotation;
            }
            set { _minRotation = MathHelper.Clamp(value, -MathHelper.Pi, 0f); }
        }

        public float MaxRotation
        {
            get
            {
                return _maxRotation;
            }
            set { _maxRotation = MathHelper.Clamp(value, 0f, MathHelper.Pi); }
        }

        public float Zoom
        {
            get
            {
                return _currentZoom;
            }
            set
            {
                // The new zoom reaches the matrices only at the next SetView call, which comes
                // from Update, Jump2Target, ResetCamera or the distance methods.
                _currentZoom = value;
                _currentZoom = MathHelper.Clamp(_currentZoom, MinZoom, MaxZoom);
                // Clears the cached simulation offset so it is worked out again on its next read.
                _positionOffsetInSimUnits = null;
            }
        }

        public Body TrackingBody
        {
            get
            {
                return _trackingBody;
            }
            set
            {
                // Assigning a body turns position tracking on but leaves rotation tracking as it
                // was; assigning null leaves both flags set, and Update skips tracking while the
                // body is null.
                _trackingBody = value;
                if (_trackingBody != null)
                    _positionTracking = true;
            }
        }

        public bool EnablePositionTracking
        {
            get
            {
                return _positionTracking;
            }
            set
            {
                // Tracking can be turned on only while a body is assigned; otherwise the flag
                // stays false.
                if ((value == true) && (_trackingBody != null))
                    _positionTracking = true;
                else
                    _positionTracking = false;
            }
        }

        public bool EnableRotationTracking
        {
            get
            {
                return _rotationTracking;
            }
            set
            {
                if ((value == true) && (_trackingBody != null))
                    _rotationTracking = true;
                else
                    _rotationTracking = false;
            }
        }

        /// <summary>
        /// Write-only shortcut that sets both tracking flags, so each is still subject to having a
        /// body assigned.
        /// </summary>
        public bool EnableTracking
        {
            set
            {
                EnablePositionTracking = value;
                EnableRotationTracking = value;
            }
        }

        public void MoveCamera(Vector2 amount)
        {
            // The amount is in simulation units and is applied to the current position at once,
            // not to the target.
            _currentPosition += amount;
            if (_minPosition != _maxPosition)
                Vector2.Clamp(ref _currentPosition, ref _minPosition, ref _maxPosition, out _currentPosition);
            // Keeping the target equal to the current position stops the next Update from moving
            // the camera back, and both kinds of tracking are turned off so the tracking body does
            // not override the move.
            _targetPosition = _currentPosition;
            _positionTracking = false;
            _rotationTracking = false;
        }

        public void RotateCamera(float amount)
        {
            // The rotation is applied immediately in radians and then clamped, and the target is
            // synced afterwards for the same reason as in MoveCamera.
            _currentRotation += amount;
            if (_minRotation != _maxRotation)
                _currentRotation = MathHelper.Clamp(_currentRotation, _minRotation, _maxRotation);
            _targetRotation = _currentRotation;
            _positionTracking = false;
            _rotationTracking = false;
        }

        public void ResetCamera()
        {
            _currentPosition = Vector2.Zero;
            _targetPosition = Vector2.Zero;
            // Equal minimum and maximum positions turn position clamping off until both are set to
            // different values.
            _minPosition = Vector2.Zero;
            _maxPosition = Vector2.Zero;
            _currentRotation = 0f;
            _targetRotation = 0f;
            _minRotation = -MathHelper.Pi;
            _maxRotation = MathHelper.Pi;
            _positionTracking = false;
            _rotationTracking = false;
            _currentZoom = 1f;
            SetView();
        }

        public void Jump2Target()
        {
            _currentPosition = _targetPosition;
            _currentRotation = _targetRotation;
            SetView();
        }

        /// <summary>
        /// Without an argument the distance is 1, and only the camera translation is divided by it.
        /// For example, a distance of 2 with position (4, 0) translates the scene as if the camera
        /// were at (2, 0), while rotation and zoom are unaffected.
        /// </summary>
        private void SetView(float? distance = null)
        {
            if (!distance.HasValue) distance = 1;
            var viewCenter = _translateCenter;
            var cameraDistanceScale = 1.0f / distance.Value;

            Vector3 cameraTranslate = new Vector3(-_currentPosition, 0f);
            Vector3 cameraCenter = new Vector3(viewCenter, 0f);

            Matrix rotationMatrix = Matrix.CreateRotationZ(_currentRotation);
            Matrix zoomMatrix = Matrix.CreateScale(new Vector3(_currentZoom, _currentZoom, 1));

            // The order of steps is: move the world so the camera position is at the origin,
            // rotate, scale by zoom, then shift to the screen centre; changing this order would
            // make rotation and zoom pivot around the world origin.
            SimView = Matrix.CreateTranslation(cameraTranslate * cameraDistanceScale) *
                rotationMatrix *
                zoomMatrix *
                Matrix.CreateTranslation(cameraCenter);

            // View repeats the same chain in display pixels, so sprites drawn in world pixels line
            // up with bodies drawn through SimView.
            var currentPositionInWorldPixels = ConvertUnits.ToDisplayUnits(new Vector3(-_currentPosition, 0f));
            var cameraCenterInPixelUnits = ConvertUnits.ToDisplayUnits(new Microsoft.Xna.Framework.Vector3(viewCenter, 0f));

            View = Matrix.CreateTranslation(currentPositionInWorldPixels * cameraDistanceScale) *
                rotationMatrix *
                zoomMatrix *
                Matrix.CreateTranslation(cameraCenterInPixelUnits);

        }

        /// <summary>
        /// Sets the distance the camera is from the surface - 1 is default
        /// </summary>        
        public void SetDistanceFromCamera(float distance)
        {
            // The distance is not stored, so the next Update, which calls SetView without an
            // argument, returns the view to a distance of 1.
            SetView(distance);
        }

        public void ResetDistanceFromCamera()
        {
            SetView();
        }

        public Vector2 PositionOffsetInWorldPixels
        {
            get { return _positionOffsetInWorldPixels; }
            set
            {
                // Only a change in value clears the cached simulation offset.
                if (value != _positionOffsetInWorldPixels)
                {
                    _positionOffsetInWorldPixels = value;
                    _positionOffsetInSimUnits = null;
                }
            }
        }
        /// <summary>
        /// The value Update passes as the target to GetUpdatedPositionOffsetInWorldPixels.
        /// </summary>
        public Vector2 PositionOffsetInWorldPixelsTarget
        {
            get;
            set;
        }
        public float Trauma
        {
            get
            {
                return _trauma;
            }
            set
            {
                // Values are clamped into 0 to 1, so adding trauma beyond 1 has no extra effect.
                float newValue = value;
                if (newValue > 1f)
                {
                    newValue = 1f;
                }
                else if (newValue < 0f)
                {
                    newValue = 0f;
                }

                _trauma = newValue;
            }
        }

        private float CameraShake
        {
            get
            {
                // Squaring makes the shake fall off quickly as trauma drops; for example, a trauma
                // of 0.5 gives a shake of 0.25.
                return (float)Math.Pow(Trauma, 2);
            }
        }
        public Vector2 CameraShakeOffsetInScreenPixels
        {
            get
            {
                // Random.Next(-100, 100) returns -100 to 99, so each axis factor is -1.0 to 0.99.
                // At a trauma of 0.5 the offset is therefore -2 to 1.98, and a fresh value is
                // drawn on every read.
                var cameraShakeX = _maxShakeOffset.X * CameraShake * ((_random.Next(-100, 100)) / 100f);
                var cameraShakeY = _maxShakeOffset.Y * CameraShake * ((_random.Next(-100, 100)) / 100f);
                return new Vector2(cameraShakeX, cameraShakeY);
            }
        }

        protected virtual void ReduceTrauma(GameTime gameTime)
        {
            // The decay rate is 0.00085 per millisecond, which is 0.85 per second, so a full
            // trauma of 1 reaches zero in about 1.18 seconds.
            float amountToReduceBy = 0.00085f;
            double difference = Trauma - amountToReduceBy * gameTime.ElapsedGameTime.TotalMilliseconds;
            Trauma = difference < 0 ? 0f : (float)difference;
        }

        private Vector2? PositionOffsetInSimUnits
        {
            get
            {
                // The offset is converted again only after the cache has been cleared by a change
                // to PositionOffsetInWorldPixels or Zoom.
                if (!_positionOffsetInSimUnits.HasValue)
                {
                    _positionOffsetInSimUnits = ConvertWorldPixelOffsetToSimOffset(PositionOffsetInWorldPixels);
                }

                return _positionOffsetInSimUnits;
            }
        }

        public Vector2 ConvertWorldPixelOffsetToSimOffset(Vector2 worldPixelOffset)
        {
            return ConvertUnits.ToSimUnits(worldPixelOffset);
        }
        public void Update(GameTime gameTime)
        {
            // Trauma is reduced before the target is computed, so the shake added this frame
            // already uses the decayed value.
            ReduceTrauma(gameTime);

            if (TrackingBody != null)
            {
                if (_positionTracking)
                {
                    // The offset is advanced first, so the target position below uses this frame's
                    // offset.
                    PositionOffsetInWorldPixels = GetUpdatedPositionOffsetInWorldPixels(
                        PositionOffsetInWorldPixels, PositionOffsetInWorldPixelsTarget);
                    // The target position is the sum of the body position, the offset in
                    // simulation units and a random shake vector, and it is then clamped when
                    // bounds are active.
                    _targetPosition = TrackingBody.Position + PositionOffsetInSimUnits.Value + CameraShakeOffsetInScreenPixels;
                    if (_minPosition != _maxPosition)
                        Vector2.Clamp(ref _targetPosition, ref _minPosition, ref _maxPosition, out _targetPosition);
                }

                if (_rotationTracking)
                {
                    // The target follows the negated body rotation and is clamped to the rotation
                    // bounds when they differ.
                    _targetRotation = -_trackingBody.Rotation;
                    if (_minRotation != _maxRotation)
                        _targetRotation = MathHelper.Clamp(_targetRotation, _minRotation, _maxRotation);
                }
            }

            // Calculate x and y components of rotation to target
            float rotation = _targetRotation - _currentRotation;

            // Calculate speed
            float speed;
            // Below 5 radians of remaining turn the speed is the square of the difference divided
            // by 5, and at 5 or more it is 1. For example, with 0.5 radians left the speed is
            // 0.01, so at 60 frames per second one step turns 80 × 0.01 / 60 ≈ 0.0133 radians.
            if (Math.Abs(rotation) < 5)
                speed = (float)Math.Pow((rotation / 5), 2);
            else
                speed = 1;

            // Normalize vector to Target
            if (Math.Abs(rotation) > 0)
                rotation /= Math.Abs(rotation);

            // Update current position
            _currentPosition = _targetPosition;

            // Update current rotation
            _currentRotation += (80 * rotation * speed) *
                (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The matrices are rebuilt at distance 1, which discards any distance set through
            // SetDistanceFromCamera.
            SetView();
        }

        public Vector2 ConvertScreenToWorldPhysical(Vector2 screenPixelLocation)
        {
            Vector3 position = new Vector3(screenPixelLocation, 0f);

            // Unprojects through SimProjection and SimView with an identity world matrix, giving
            // simulation units; the Z result is dropped.
            position = _graphics.Viewport.Unproject(position, SimProjection, SimView, Matrix.Identity);
            return new Vector2(position.X, position.Y);
        }

        /// <summary>
        /// Returns the whole viewport expressed in simulation units.
        /// </summary>
        public Rectangle ConvertScreenToWorldPhysical()
        {
            return ConvertRectangleToWorldPhysical(_graphics.Viewport.Bounds);
        }

        public Rectangle ConvertRectangleToWorldPhysical(Rectangle screenPixel)
        {
            var topLeft = screenPixel.Location.ToVector2();
            var topLeftPhysical = ConvertScreenToWorldPhysical(topLeft);
            var bottomRight = new Vector2(screenPixel.Location.X + screenPixel.Width, screenPixel.Location.Y + screenPixel.Height);
            var bottomRightPhysical = ConvertScreenToWorldPhysical(bottomRight);

            // The corners and the size are truncated to integers in simulation units, so
            // fractional extents are lost; for example, an area 0.5 units wide gets a width of 0.
            return new Rectangle(topLeftPhysical.ToPoint(), new Point((int)(bottomRightPhysical.X - topLeftPhysical.X), (int)(bottomRightPhysical.Y - topLeftPhysical.Y)));
        }

        public Vector2 ConvertScreenToWorldPixel(Vector2 screenPixelLocation)
        {
            // Converts to simulation units first, then scales to display pixels.
            return ConvertUnits.ToDisplayUnits(ConvertScreenToWorldPhysical(screenPixelLocation));
        }

        public Point ConvertScreenToWorldPixel(Point screenPixelLocation)
        {
            return ConvertScreenToWorldPixel(screenPixelLocation.ToVector2()).ToPoint();
        }

        /// <summary>
        /// Unlike ConvertRectangleToWorldPhysical, the corners are converted in world pixels and
        /// truncated to Points before the size is taken.
        /// </summary>
        public Rectangle ConvertScreenToWorldPixel()
        {
            var topLeft = _graphics.Viewport.Bounds.Location;
            var topLeftWorldPixel = ConvertScreenToWorldPixel(topLeft);
            var bottomRight = new Point(topLeft.X + _graphics.Viewport.Bounds.Width, topLeft.Y + _graphics.Viewport.Bounds.Height);
            var bottomRightWorldPixel = ConvertScreenToWorldPixel(bottomRight);

            return new Rectangle(topLeftWorldPixel, new Point(bottomRightWorldPixel.X - topLeftWorldPixel.X, bottomRightWorldPixel.Y - topLeftWorldPixel.Y));
        }

        public Vector2 ConvertPhysicalToScreen(Vector2 location)
        {
            Vector3 position = new Vector3(location, 0f);

            // The inverse of ConvertScreenToWorldPhysical: it takes simulation units and projects
            // them through the same matrices to screen pixels.
            position = _graphics.Viewport.Project(position, SimProjection, SimView, Matrix.Identity);
            return new Vector2(position.X, position.Y);
        }

        public Microsoft.Xna.Framework.Rectangle ScreenBounds()
        {
            // The bounds are in screen pixels, with no camera transform applied.
            return _graphics.Viewport.Bounds;
        }
    }
}
