/*
 * Carries one touch location from the touch panel, with its state and pressure.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public class TouchInputEvent : TouchscreenInputEvent
	{

		public override TouchType TouchType
		{
			get
			{
				return TouchType.Touch;
			}
		}

		public TouchLocationState State { get; set; }

		public float Pressure { get; set; }

		/// <summary>
		/// A touch counts as a tap once its point is released, so a press that drags before lifting
		/// also counts.
		/// </summary>
		public override bool IsTap
		{
			get
			{
				return State == TouchLocationState.Released;
			}
		}
	}

}
