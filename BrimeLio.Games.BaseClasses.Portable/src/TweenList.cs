/*
 * Drives a group of tweenables as one. Play starts each with no completion callback, Update
 * forwards the same elapsed time to each, and IsPlaying is true while any member plays, so an
 * empty list reports false.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public class TweenList<L, T> : IUpdateable where L : ITweenable<T> where T : struct 
    {
        public TweenList()
        {
            Tweens = new List<ITweenable<T>>();
        }

        public List<ITweenable<T>> Tweens { get; private set; }

        public bool IsPlaying
        {
            get { return Tweens.Any(t => t.IsPlaying); }
        }

        public void Play()
        {
            foreach (var t in Tweens)
            {
                t.Play(null);
            }
        }

        public void Update(double elapsedSeconds)
        {
            foreach (var t in Tweens)
            {
                t.Update(elapsedSeconds);
            }
        }
    }
}
