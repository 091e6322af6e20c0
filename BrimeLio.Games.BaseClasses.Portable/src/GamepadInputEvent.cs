/*
 * Marks an input event as coming from a gamepad by fixing its source type; it adds no data of its
 * own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public class GamepadInputEvent : InputEvent
	{
		
		public override InputSourceType SourceType
		{
			get
			{
				return InputSourceType.Gamepad;
			}
		}
	}
}
