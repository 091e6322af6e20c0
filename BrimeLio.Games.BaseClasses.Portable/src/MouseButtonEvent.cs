/*
 * Defines the mouse button event, which carries the button, its pressed, released or held state,
 * and the pointer position in screen and world pixels. It also adds MouseState extensions that
 * list which of the left, right and middle buttons are in a given state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public class MouseButtonEvent : MouseInputEvent
	{

		public override InputSourceType SourceType
		{
			get
			{
				return InputSourceType.MouseButton;
			}
		}

		public MouseButtons Button { get; set; }

		public MouseButtonState State { get; set; }

		public Point Position { get; set; }

		public Point PixelWorldPosition { get; set; }
	}

	public static class MouseStateExtentsions
	{

		public static MouseButtons[] GetPressedButtons(this MouseState mouseState)
		{
			return GetButtons(mouseState, ButtonState.Pressed);
		}

		public static MouseButtons[] GetReleasedButtons(this MouseState mouseState)
		{
			return GetButtons(mouseState, ButtonState.Released);
		}

		/// <summary>
		/// Checks the three buttons in the fixed order left, right, middle, so the array has zero
		/// to three entries. Other mouse buttons are never included.
		/// </summary>
		private static MouseButtons[] GetButtons(MouseState mouseState, ButtonState buttonState)
		{
			var list = new List<MouseButtons>();

			if (mouseState.LeftButton == buttonState)
			{
				list.Add(MouseButtons.Left);
			}
			if (mouseState.RightButton == buttonState)
			{
				list.Add(MouseButtons.Right);
			}
			if (mouseState.MiddleButton == buttonState)
			{
				list.Add(MouseButtons.Middle);
			}

			return list.ToArray();
		}

	}

}
