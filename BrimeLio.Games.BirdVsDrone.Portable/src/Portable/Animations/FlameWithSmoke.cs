/*
 * Extends the flame animation with timed smoke puffs and a switch that hides the flame. Each
 * Update checks the puff timer first and then runs the base animation. A puff spawns a Smoke
 * sprite at the parent's world position and records the game time, which sets when the next puff
 * is due. Puffs happen only while the parent's physical body is enabled. Hiding the flame only
 * skips drawing, so puff timing keeps running.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;

namespace BrimeLio.Games.BirdVsDrone.Portable.Animations
{
    public class FlameWithSmoke : Flame
    {
        ContentManager _contentManager;
        BirdVsDroneGame _game;

        public FlameWithSmoke(SpriteBase parent, ContentManager contentManager, bool isFlameVisible = true, bool isSmoking = true, float puffsPerSecond = 0.015f, float frameTime = 250)
            : base(parent, contentManager, frameTime)
        {
            _contentManager = contentManager;
            _game = parent.Game as BirdVsDroneGame;
            PuffsPerSecond = puffsPerSecond;
            IsFlameVisible = isFlameVisible;
            IsSmoking = isSmoking;
            // Starting at zero makes the first puff fire once total game time passes one full
            // interval.
            TotalMillisecondsLastPuff = 0;
        }

        public float PuffsPerSecond { get; set; }
        public bool IsFlameVisible { get; set; }
        public bool IsSmoking { get; set; }
        public double TotalMillisecondsLastPuff { get; private set; }

        public override void Update(GameTime gameTime)
        {
            DoPuffIfTimeIsRight(gameTime);
            base.Update(gameTime);
        }

        public double TimeNextPuff
        {
            get
            {
                // Interval in milliseconds: the default 0.015 puffs per second gives about 66,667
                // ms, and 1 puff per second gives 1000 ms. A rate of zero gives infinity, so no
                // puff is ever due.
                var delta = 1000d/PuffsPerSecond;
                return TotalMillisecondsLastPuff + delta;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsFlameVisible)
            {
                base.Draw(spriteBatch);
            }
        }

        private void DoPuffIfTimeIsRight(GameTime gameTime)
        {
            if (IsTimeRight(gameTime))
            {
                DoPuff(gameTime);
            }
        }

        private void DoPuff(GameTime gameTime)
        {
            // The smoke sprite is built through the game's helper with its physics world, then
            // positioned and added as a physical sprite.
            var smoke = Parent.Game.NewSpriteBaseHelper(Smoke.CreateSmoke(_game), Parent.Game.World) as Smoke;
            smoke.PixelWorldPosition = Parent.PixelWorldPosition;
            smoke.DrawIndex = 100;
            Parent.Game.AddPhysicalSprite(smoke);
            // Recording the time here moves TimeNextPuff forward; without it, every frame after
            // the first interval would puff.
            TotalMillisecondsLastPuff = gameTime.TotalGameTime.TotalMilliseconds;
        }

        private bool IsTimeRight(GameTime gameTime)
        {
            // While the parent's body is disabled no puff is due, however much time has passed.
            if (Parent.PhysicalBody.Enabled)
            {
                // Strictly greater, so a frame landing exactly on the due time waits one more
                // frame.
                return gameTime.TotalGameTime.TotalMilliseconds > TimeNextPuff;
            }
            return false;
        }
    }
}
