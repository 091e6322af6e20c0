/*
 * Draws one frame-animated sprite sheet attached to a parent SpriteBase, taking its rotation,
 * scale and physics body position from that parent. The public constructors accept a loaded
 * texture, an asset name loaded through a ContentManager, or neither. Each one chains to the
 * private constructor, which stores the parent before the sheet is assigned. Drawing without an
 * explicit location places the frame at the parent body's position converted to display units,
 * while the other overloads take the location from the caller. The origin is chosen by OriginType
 * and then shifted by OriginOffset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;

namespace BrimeLio.Games.BaseClasses.Portable.Sprites
{
    public class SingleSpriteAnimation : SingleAnimation, ISpriteAnimation
    {
        private bool _isVisible = true;

        public override bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }
        public SpriteBase Parent { get; set; }

        /// <summary>
        /// Loads the sheet as a Texture2D by asset name, after the chained constructor has stored
        /// Parent and the frame settings.
        /// </summary>
        public SingleSpriteAnimation(SpriteBase parent, ContentManager contentManager, string spriteSheetAssetName, float frameTime, int numberOfFrames, bool looping, SpriteEffects spriteEffects = SpriteEffects.None, int startFrame = 0, int frameBorderWidth = 0) : this(parent, frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth)
        {
            SpriteSheet = contentManager.Load<Texture2D>(spriteSheetAssetName);
        }
        public SingleSpriteAnimation(SpriteBase parent, Texture2D spriteSheetTexture, float frameTime = 0, int numberOfFrames = 1, bool looping = false, SpriteEffects spriteEffects = SpriteEffects.None, int startFrame = 0, int frameBorderWidth = 0) : this(parent, frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth)
        {
            SpriteSheet = spriteSheetTexture;
        }

        /// <summary>
        /// Builds a single non-looping frame with zero frame time and no border, and leaves
        /// SpriteSheet unassigned.
        /// </summary>
        public SingleSpriteAnimation(SpriteBase parent, string message, ContentManager content)
            : this(parent, 0, 1, false, SpriteEffects.None, 0, 0)
        {
        }

        private SingleSpriteAnimation(SpriteBase parent, float frameTime, int numberOfFrames, bool looping, SpriteEffects spriteEffects, int startFrame, int frameBorderWidth)
            : base(frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth)
        {
            Parent = parent;
        }

        public virtual Vector2 OriginOffset { get; set; }
        public SpriteAnimationOriginTypeEnum OriginType { get; set; }

        public void Draw(SpriteBatch spriteBatch, Point locationOffset)
        {
            if (IsVisible)
            {
                Draw(spriteBatch, locationOffset.ToVector2());
            }
        }

        /// <summary>
        /// Parent must be set for every origin type, because rotation and scale always come from
        /// it. For example, SelfCenter with 64x32 frames gives an origin of (32,16), and with an
        /// OriginOffset of (0,4) the sheet is drawn around (32,20). The rotation drawn is the sum
        /// of the parent's rotation and the animation's own.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 locationOffset)
        {
            if (IsVisible)
            {
                Vector2 origin;

                switch (OriginType)
                {
                    case SpriteAnimationOriginTypeEnum.Parent:
                        origin = Parent.Origin;
                        break;
                    case SpriteAnimationOriginTypeEnum.ParentCenter:
                        origin = new Vector2(Parent.WidthOfTexture / 2f, Parent.HeightOfTexture / 2f);
                        break;
                    case SpriteAnimationOriginTypeEnum.SelfCenter:
                        origin = new Vector2(FrameOuterWidth / 2f, FrameOuterHeight / 2f);
                        break;
                    default:
                        throw new System.NotImplementedException();
                }

                spriteBatch.Draw(SpriteSheet,
                                 locationOffset,
                                 SourceRectangle,
                                 Color,
                                 Parent.Rotation + Rotation,
                                 origin + OriginOffset,
                                 Parent.Scale,
                                 SpriteEffects,
                                 0);
            }
        }

        /// <summary>
        /// Requires Parent.PhysicalBody to be set, since the body's simulation-unit position is
        /// converted to pixels and used as the draw location.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
            {
                Draw(spriteBatch, ConvertUnits.ToDisplayUnits(Parent.PhysicalBody.Position));
            }
        }

        public virtual void Update(GameTime gameTime)
        {
        }


        /// <summary>
        /// A single animation reports itself as its main animation.
        /// </summary>
        public ISpriteAnimation MainSpriteAnimation { get { return this; } }
    }
}
