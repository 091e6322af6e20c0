/*
 * Defines the abstract base for a player. Subclasses say which input devices they support and
 * which touch control method they use, and they supply each frame's input events through
 * GetInputEventsForGameTime. Each GetUnhandled helper calls that method and keeps only events not
 * yet marked handled whose source type and class both match. Marking an event handled therefore
 * hides it from later calls only if the subclass returns the same instances for the frame. The
 * touch method decides what is read: ArcadeStyle enables both gestures and touches, HomingInStyle
 * only touches, and FlickStyle only gestures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;

namespace BrimeLio.Games.BaseClasses.Portable
{
	public abstract class GamePlayer
	{
		public enum TouchControlMethod
		{
			ArcadeStyle,
			HomingInStyle,
			FlickStyle
		}

		public abstract TouchControlMethod TouchControlMethodChosen { get; }

		public Guid Id
		{
			get
			{ return _id; }
		}

		/// <summary>
		/// Assigned once when the instance is created, so Id stays fixed for the player's lifetime.
		/// </summary>
		private Guid _id = Guid.NewGuid();

		public abstract Boolean IsGamepadSupported { get; }

		public abstract Boolean IsKeyboardSupported { get; }

		public abstract Boolean IsMouseSupported { get; }

		public virtual Boolean IsGesturesSupported
		{
			get
			{
				return TouchControlMethodChosen == TouchControlMethod.ArcadeStyle || TouchControlMethodChosen == TouchControlMethod.FlickStyle;
			}
		}

		public bool IsTouchesSupported
		{
			get
			{
				return TouchControlMethodChosen == TouchControlMethod.HomingInStyle || TouchControlMethodChosen == TouchControlMethod.ArcadeStyle;
			}
		}

		public abstract InputEvent[] GetInputEventsForGameTime(GameTime gameTime);

		public TouchscreenInputEvent[] GetUnhandledTouchScreenEvents(GameTime gameTime)
		{
			return GetInputEventsForGameTime(gameTime).Where(input => input.IsHandled == false && input.SourceType == InputSourceType.Touchscreen && input is TouchscreenInputEvent).Cast<TouchscreenInputEvent>().ToArray();
		}

		public TouchInputEvent[] GetUnhandledTouchEvents(GameTime gameTime)
		{
			// The class test is what separates touch from gesture events, since both report the
			// Touchscreen source type.
			return GetInputEventsForGameTime(gameTime).Where(input => input.IsHandled == false && input.SourceType == InputSourceType.Touchscreen && input is TouchInputEvent).Cast<TouchInputEvent>().ToArray();
		}

		public GestureInputEvent[] GetUnhandledGestureEvents(GameTime gameTime)
		{
			return GetInputEventsForGameTime(gameTime).Where(input => input.IsHandled == false && input.SourceType == InputSourceType.Touchscreen && input is GestureInputEvent).Cast<GestureInputEvent>().ToArray();
		}

		public KeyboardInputEvent[] GetUnhandledKeyboardEvents(GameTime gameTime)
		{
			return GetInputEventsForGameTime(gameTime).Where(input => input.IsHandled == false && input.SourceType == InputSourceType.Keyboard && input is KeyboardInputEvent).Cast<KeyboardInputEvent>().ToArray();
		}

		public MouseInputEvent[] GetUnhandledMouseEvents(GameTime gameTime)
		{
			// Mouse events come from two source types, button and position, so both are accepted.
			return GetInputEventsForGameTime(gameTime).Where(input => input.IsHandled == false && (input.SourceType == InputSourceType.MouseButton || input.SourceType == InputSourceType.MousePosition) && input is MouseInputEvent).Cast<MouseInputEvent>().ToArray();
		}

		public HardwareInputEvent[] GetUnhandledHardwareEvents(GameTime gameTime)
		{
			// Reads the first gamepad's Back button directly on each call instead of using the
			// frame's event list, and gameTime is not used. A held button yields one Back event
			// per call.
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
			{
				return new HardwareInputEvent[] { new HardwareInputEvent() { Button = HardwareButtons.Back } };
			}
			else {
				return new HardwareInputEvent[] { };
			}
		}
	}

}
