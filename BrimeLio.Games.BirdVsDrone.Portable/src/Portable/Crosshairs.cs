/*
 * Draws a spinning crosshair sprite over whatever the GetTarget delegate returns, using a physics
 * circle that has no collision category and collides with nothing. Each Update asks the delegate
 * for the current target and runs the base update only while that target exists and is not
 * removed. Each Draw renders only when the target matches the one seen on the previous draw call.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;


namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class Crosshairs : TextureSprite
    {
        public Crosshairs(PhysicsGame game) : base(game)
        {
        }

        public override void Initialise()
        {
            this.PhysicalBody = SpriteBodyFactory.CreateCircle(this, this.PhysicalWorld, 6, 0, Vector2.Zero);
            // With CollidesWith set to None, the marker neither pushes nor is struck by game
            // bodies.
            this.PhysicalBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
            var animation = new SingleSpriteAnimation(this, this.Content.Load<Texture2D>("crosshairs"), 0, 1, false, this.SpriteEffects, 0, 0);
            animation.RotationsPerSecond = 5F;
            CurrentAnimation = animation;
            base.Initialise();
        }

        private AnimatedProperty<Single> ScaleTween { get; set; }

        public override FarseerPhysics.Dynamics.Category PhysicalCategory => FarseerPhysics.Dynamics.Category.None;

        public Func<SpriteBase> GetTarget { get; set; }

        SpriteBase Target { get; set; }

        public override ISpriteAnimation CurrentAnimation { get; protected set; }

        public override SpriteEffects SpriteEffects => SpriteEffects.None;

        SpriteBase _targetLastDrawCall = null;
        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            // GetTarget must be assigned before the first Update, because it is invoked here
            // without a null check.
            this.Target = this.GetTarget.Invoke();
            if (this.Target != null && !this.Target.IsRemoved) base.Update(screenBounds, gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // After a target change, the crosshair is skipped for one draw, so it appears only
            // from the second consecutive draw with the same non-removed target.
            if (this._targetLastDrawCall == this.Target && this._targetLastDrawCall != null && !this.Target.IsRemoved)
            {
                base.Draw(spriteBatch);
            }
            this._targetLastDrawCall = this.Target;
        }

        public override void Draw(SpriteBatch spriteBatch, Point offsetLocation)
        {
            if (this._targetLastDrawCall == this.Target && this._targetLastDrawCall != null && !this.Target.IsRemoved)
            {
                base.Draw(spriteBatch, offsetLocation);
            }
            this._targetLastDrawCall = this.Target;
        }
    }
}
