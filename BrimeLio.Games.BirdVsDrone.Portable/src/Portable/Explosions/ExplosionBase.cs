/*
 * Base for pooled explosion sprites that play a one-shot animation and then remove themselves from
 * the game. The physics body exists only so the sprite can be placed; it belongs to no category
 * and collides with nothing. Subclasses supply the animation and can scale the sound's volume. The
 * base class takes the subclass's Animation in Initialise, and Update removes the sprite once that
 * animation reaches its end.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BirdVsDrone.Portable.Explosions
{
    abstract class ExplosionBase : TextureSprite
    {
        private SoundEffect _soundEffect;

        public ExplosionBase(PhysicsGame game)
            : base(game)
        {
            
        }

        public override FarseerPhysics.Dynamics.Category PhysicalCategory
        {
            get { return FarseerPhysics.Dynamics.Category.None; }
        }

        protected abstract ISpriteAnimation Animation { get;  }

        public override void Initialise()
        {
            // A radius of 1 and a density of 0 give a placeholder body. Because both CollidesWith
            // and PhysicalCategory are None, the explosion never pushes or stops anything.
            PhysicalBody = SpriteBodyFactory.CreateCircle(this, PhysicalWorld, 1, 0, Vector2.Zero);
            PhysicalBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
            // This reads the abstract Animation property. Subclasses build it lazily, so this is
            // where each subclass's animation and texture are first loaded.
            CurrentAnimation = Animation;
            base.Initialise();
        }

        protected virtual float VolumeModifier
        {
            get
            {
                return 1;
            }
        }

        public void PlaySound(float additionalVolumeModifier = 1)
        {
            // The final volume is the converted game volume times the subclass modifier times the
            // caller's modifier. For example, a converted volume of 0.8 for a SmallExplosion
            // (modifier 0.5) with an additional modifier of 1 gives 0.4.
            SoundEffect.Play(Game.GameSfxVolumeToSfxVolume((this.Game as BirdVsDroneGame).GameData.SfxVolume) * VolumeModifier * additionalVolumeModifier, 0, 0);
        }

        public virtual  SoundEffect SoundEffect
        {
            get
            {
                if (_soundEffect == null)
                {
                    // Each instance loads the sound once and caches it. Pooled instances therefore
                    // reuse their cached sound.
                    _soundEffect = Game.Content.Load<SoundEffect>("Sounds/399303__sfxauthor__explosion-012");
                }
                return _soundEffect;
            }
        }

        public override ISpriteAnimation CurrentAnimation { get; protected set; }
        

        public override SpriteEffects SpriteEffects
        {
            get { return SpriteEffects.None; }
        }

        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            // Removal is requested before base.Update runs, so the sprite still gets its update
            // for the final frame.
            if (CurrentAnimation.IsAtEnd)
            {
                Game.RemovePhysicalSprite(this, SpriteRemovedReason.TooOld);
            }
            base.Update(screenBounds, gameTime);
        }
    }
}
