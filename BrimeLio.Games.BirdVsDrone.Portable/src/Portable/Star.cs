/*
 * Spawns short-lived, pooled star sprites that fan out at evenly spaced angles, drift under a
 * fixed per-update push on Y and are removed after two seconds. CreateStar reuses a free Star from
 * the sprite pool or builds a new one, then records the star's slot in the fan and zeroes its
 * update counter so the next Update launches it. The texture, sound and colour cursor are static
 * and shared by every star, so colours cycle across all stars created rather than restarting for
 * each burst.
 */
using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using BrimeLio.Games.BaseClasses.Portable;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class Star : TextureSprite
    {
        static Texture2D _texture = null;
        static SoundEffect _soundEffect = null;
        const double LIFETIME_MS = 2000;
        Double _timeAliveMS = 0;
        Int32 _updateCount = 0;
        BirdVsDroneGame _game = null;
        Int32 _thisStarIndex;
        Int32 _totalStars;

        private static readonly Color[] StarColours = new[] { Color.LightBlue, Color.Yellow, Color.Orange, Color.Red, Color.Purple, Color.HotPink, Color.LightGreen };

        /// <summary>
        /// This is a shared cursor into StarColours that NextColour advances with wraparound; at 6
        /// it returns LightGreen and resets the cursor to 0.
        /// </summary>
        private static int ColourIndex;
        public override bool UsesSpritePool => true;

        public static Star CreateStar(BirdVsDroneGame game, Int32 thisStarIndex, Int32 totalStars)
        {
            Star sprite = SpriteBase.GetFreeSprite(typeof(Star)) as Star;
            if (sprite == null)
            {
                sprite = new Star(game);
            }
            else
            {
                // A pooled star still holds its previous age, animation state and colour, so all
                // three are reset here.
                sprite._timeAliveMS = 0;
                sprite.CurrentAnimation.Reset();
                sprite.CurrentAnimation.Color = NextColour();
                if (game.GameState == GameStateEnum.Running)
                {
                    _soundEffect.Play(game.GameSfxVolumeToSfxVolume(game.GameData.SfxVolume), 0, 0);
                }
            }
            sprite._thisStarIndex = thisStarIndex;
            sprite._totalStars = totalStars;
            // A value of zero makes the next Update assign the launch velocity from _thisStarIndex
            // and _totalStars.
            sprite._updateCount = 0;
            return sprite;
        }

        private static Color NextColour()
        {
            Color result = StarColours[ColourIndex];
            ++ColourIndex;
            ColourIndex = ColourIndex % StarColours.Length;
            return result;
        }

        protected Star(BirdVsDroneGame game)
            : base(game)
        {
            this._game = game;
        }

        public override void Initialise()
        {
            PhysicalBody = SpriteBodyFactory.CreateCircle(this, PhysicalWorld, 6, 0, Vector2.Zero, BodyType.Dynamic);
            // The texture is loaded once and then shared by every Star instance through the static
            // field.
            if (_texture == null)
            {
                _texture = Content.Load<Texture2D>(@"Sprites/star");
            }

            if (_soundEffect == null)
            {
                _soundEffect = Content.Load<SoundEffect>("Sprites/Coin/coin5");
            }

            CurrentAnimation = new SingleSpriteAnimation(this, _texture, 0f, 1, false, SpriteEffects, 0, 0);
            CurrentAnimation.RotationsPerSecond = 10.0f;
            CurrentAnimation.Color = NextColour();
            base.Initialise();
            if (_game.GameState == GameStateEnum.Running)
            {
                _soundEffect.Play(Game.GameSfxVolumeToSfxVolume(_game.GameData.SfxVolume), 0, 0);
            }
        }

        public void PlaySfx()
        {
            if (_soundEffect == null)
            {
                _soundEffect = _game.Content.Load<SoundEffect>("Sprites/Coin/coin5");
            }
            _soundEffect.Play(_game.GameData.SfxVolume / 10f, 0, 0);
        }

        public override FarseerPhysics.Dynamics.Category PhysicalCategory => FarseerPhysics.Dynamics.Category.None;
        public override ISpriteAnimation CurrentAnimation { get; protected set; }

        public override SpriteEffects SpriteEffects => SpriteEffects.None;

        public override void Update(Rectangle screenBounds, GameTime gameTime)
        {
            if (_updateCount == 0)
            {
                // On the first update only, the star is launched at speed 50 along its own fan
                // angle.
                Vector2 velocity = StarAngle().ToUnitVector() * 50;
                PhysicalBody.LinearVelocity = velocity;
            }
            else
            {
                Vector2 v = PhysicalBody.LinearVelocity;
                // Later updates add a fixed amount to Y on each call without scaling by elapsed
                // time, so the resulting curve depends on how often Update runs.
                PhysicalBody.LinearVelocity = new Vector2(v.X, v.Y + 3.2666667f);
            }
            // Age is accumulated from elapsed milliseconds, and once it passes 2000 the star is
            // removed.
            _timeAliveMS += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_timeAliveMS > LIFETIME_MS)
            {
                Game.RemovePhysicalSprite(this, SpriteRemovedReason.TooOld);
            }
            _updateCount++;
            base.Update(screenBounds, gameTime);
        }

        Angle[] GetStarAngles(Int32 totalStars)
        {
            Angle[] results = new Angle[totalStars];
            for (Int32 i = 0; i < totalStars; i++)
            {
                // Integer division spreads the stars across a 270-degree span offset by -45. With
                // 2 stars the step is 270/3 = 90, giving 45 and 135 degrees; with 3 stars the step
                // truncates to 67, giving 22, 89 and 156.
                results[i] = new Angle((i + 1) * (270 / (_totalStars + 1)) - 45, AngleType.Degree);
            }
            return results;
        }

        Angle StarAngle()
        {
            // The whole fan is rebuilt on each call and one entry is picked. _thisStarIndex must
            // be below _totalStars, so a total of 0 fails for any index.
            return GetStarAngles(_totalStars)[_thisStarIndex];
        }
    }
}
