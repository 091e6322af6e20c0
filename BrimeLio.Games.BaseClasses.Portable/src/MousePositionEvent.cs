/*
 * Reports the pointer position in screen pixels and in world pixels. HumanGamePlayer adds one each
 * polled frame whether or not the mouse moved.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public class MousePositionEvent : MouseInputEvent
	{

		public override InputSourceType SourceType
		{
			get
			{
				return InputSourceType.MousePosition;
			}
		}

		public Point Position { get; set; }

		public Point PixelWorldPosition { get; set; }
		
	}

}
