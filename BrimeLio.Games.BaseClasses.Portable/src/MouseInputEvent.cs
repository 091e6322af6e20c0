/*
 * Groups the mouse button and position events under one base class so they can be filtered
 * together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public abstract class MouseInputEvent : InputEvent
	{
		
	}
}
