/*
 * Reports one key with its Down or Up state as a keyboard-sourced event. HumanGamePlayer emits
 * Down for each held key and Up on release.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public class KeyboardInputEvent : InputEvent
	{

		public override InputSourceType SourceType
		{
			get
			{
				return InputSourceType.Keyboard;
			}
		}

		public Keys Key { get; set; }

		public KeyState State { get; set; }
		
	}
}
