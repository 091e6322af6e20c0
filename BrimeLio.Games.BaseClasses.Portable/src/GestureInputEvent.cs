/*
 * Carries one touch-panel gesture sample as a touchscreen event, copying its type, deltas and
 * second position along with world-pixel conversions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public class GestureInputEvent : TouchscreenInputEvent
	{

		public override TouchType TouchType
		{
			get
			{
				return TouchType.Gesture;
			}
		}

		public GestureType GestureType { get; set; }

		public Vector2 Delta { get; set; }

		public Vector2 Delta2 { get; set; }

		public Vector2 Position2 { get; set; }

		public Vector2 PixelWorldPosition2 { get; set; }

		/// <summary>
		/// Counts as a tap only for the Tap gesture type; flicks and other gestures do not.
		/// </summary>
		public override bool IsTap
		{
			get
			{
				return GestureType == GestureType.Tap;
			}
		}

	}

}
