/*
 * Builds the animation for a bug enemy: a two-frame looping body sprite tinted with a randomly
 * picked colour, with a white head layer and a white wings layer attached on top. The
 * texture-animation path throws NotSupportedException, so callers must use GetAnimation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeLio.Games.BaseClasses.Portable.Sprites;
using BrimeLio.Games.BirdVsDrone.Extensions;

namespace BrimeLio.Games.BirdVsDrone.Portable.Characters
{
    public class BugEnemy : EnemyCharacter
    {
        /// <summary>
        /// Static, so every BugEnemy draws its colours from this one generator.
        /// </summary>
        private static Random R = new Random();
        /// <summary>
        /// Blue fills five of the seven slots, so a uniform pick gives blue with chance 5/7 and red
        /// or black 1/7 each.
        /// </summary>
        private static Color[] Colors = new[] {Color.Red, Color.Black, Color.Blue, Color.Blue, Color.Blue, Color.Blue, Color.Blue};

        public override int Id
        {
            get { return 0; }
        }

        public override string Name
        {
            get { return "Bug"; }
        }

        public override CompositeTextureAnimation GetTextureAnimation(ContentManager content)
        {
            throw new NotSupportedException();
        }

        public override ISpriteAnimation GetAnimation(SpriteBase parent, ContentManager content)
        {
            var frameTime = 100f;
            var numberOfFrames = 2;
            bool looping = true;
            var spriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
            var startFrame = 0;
            int frameBorderWidth = 0;
            // Next's upper bound is exclusive, so the index runs 0 to 6 and always stays inside
            // the array.
            var color = Colors[R.Next(0, Colors.Length)];
            // The body is the root animation and the only tinted layer; the head and wings are
            // added as children with identical timing settings.
            var compositeAnimation = new CompositeSpriteAnimation(new SingleSpriteAnimation(parent, content.Load<Texture2D>("Sprites/Bugs/body"), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = color });
            var head = new SingleSpriteAnimation(parent, content.Load<Texture2D>("Sprites/Bugs/head"), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = Color.White };
            compositeAnimation.AddChildAnimation(head);
            var wings = new SingleSpriteAnimation(parent, content.Load<Texture2D>("Sprites/Bugs/wings"), frameTime, numberOfFrames, looping, spriteEffects, startFrame, frameBorderWidth) { Color = Color.White };
            compositeAnimation.AddChildAnimation(wings);

            return compositeAnimation;
        }
    }
}
