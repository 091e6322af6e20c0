/*
 * Draws a text message as a sprite centred on its position, backed by a small dynamic physics body
 * that has no collision category. The text size is measured once in the constructor and drives the
 * origin and the reported texture size. Drawing goes through the Vector2 overload. That overload
 * combines the sprite's rotation and scale with separate drawing rotation, scale and opacity,
 * which can change without touching the physics body.
 */
using FarseerPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using System;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public class MessageSprite : SpriteBase
    {
        public MessageSprite(string message, SpriteFont font, Color color)
        {
            Message = message;
            Font = font;
            Color = color;
            // Measured only here, so later changes to Message or Font leave the origin and size at
            // the first text's measure.
            _size = Font.MeasureString(Message);
        }

        /// <summary>
        /// Only a sprite that is not recycled gets a new body and runs the base setup; a recycled
        /// one skips both.
        /// </summary>
        public override void Initialise()
        {
            if (!IsRecycled)
            {
                PhysicalBody = Sprites.SpriteBodyFactory.CreateCircle(this, PhysicalWorld, 1, 0, Vector2.Zero, FarseerPhysics.Dynamics.BodyType.Dynamic);
                base.Initialise();
            }
        }

        public Color Color { get; set; }

        public string Message { get; set; }
        public SpriteFont Font { get; set; }

        public override SpriteEffects SpriteEffects
        {
            get
            {
                return SpriteEffects.None;
            }
        }

        #region Draw Methods
        /// <summary>
        /// Half the measured text size, so the position passed to DrawString marks the text's
        /// centre; e.g. text 120 by 30 gives (60, 15).
        /// </summary>
        public override Vector2 Origin
        {
            get { return new Vector2(_size.X / 2f, _size.Y / 2f); }
        }
        /// <summary>
        /// ToPoint truncates toward zero, so a 57.6-pixel width reports 57.
        /// </summary>
        public override int WidthOfTexture
        {
            get { return _size.ToPoint().X; }
        }

        public override int HeightOfTexture
        {
            get { return _size.ToPoint().Y; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (spriteBatch == null)
                throw new ArgumentException("A SpriteBatch has not been given to this Sprite.");

            // The body's position is in simulation units and is converted to display pixels before
            // drawing.
            Draw(spriteBatch, ConvertUnits.ToDisplayUnits(PhysicalBody.Position));
            base.Draw(spriteBatch);
        }

        public override void Draw(SpriteBatch spriteBatch, Point offsetLocation)
        {
            if (spriteBatch == null)
                throw new ArgumentException("A SpriteBatch has not been given to this Sprite.");

            Draw(spriteBatch, offsetLocation.ToVector2() /* the Origin centres the text on it */);
            base.Draw(spriteBatch, offsetLocation);
        }

        /// <summary>
        /// Opacity scales every channel of Color, so 0.5 halves it; the two scales multiply, so
        /// Scale 2 with DrawingScale 1.5 draws at 3.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 locationOffset)
        {
            spriteBatch.DrawString(
                Font,
                Message,
                locationOffset,
                Color * DrawingOpacity,
                Rotation + DrawingRotation.Radians,
                this.Origin,
                this.Scale * DrawingScale,
                SpriteEffects,
                0 /* not used as we already set the layer on the Draw method of the SpriteContainer */);
        }
        #endregion Draw Methods
        /// <summary>
        /// Would return Terrain or Actor in a normal game, but we return none
        /// </summary>
        public override FarseerPhysics.Dynamics.Category PhysicalCategory
        {
            get
            {
                return FarseerPhysics.Dynamics.Category.None;
            }
        }

        public virtual float DrawingOpacity
        {
            get
            {
                return _drawingOpacity;
            }
            set
            {
                _drawingOpacity = value;
            }
        }

        Vector2 _size;
        float _drawingOpacity = 1f;

        /// <summary>
        /// Defaults to zero degrees and is added, in radians, to Rotation at draw time.
        /// </summary>
        public MonoGame.Extended.Angle DrawingRotation
        {
            get
            {
                return _drawingRotation;
            }
            set
            {
                _drawingRotation = value;
            }
        }

        MonoGame.Extended.Angle _drawingRotation = new MonoGame.Extended.Angle(0, MonoGame.Extended.AngleType.Degree);


        public float DrawingScale
        {
            get
            {
                return _drawingScale;
            }
            set
            {
                _drawingScale = value;
            }
        }
        public float _drawingScale = 1.0f;
    }
}
