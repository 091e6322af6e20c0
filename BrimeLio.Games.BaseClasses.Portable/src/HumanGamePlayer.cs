/*
 * Collects a human player's input for one frame into a single array of events. It reads hardware
 * buttons, keyboard, mouse and touch panel according to the support flags. The array is cached by
 * total game time, so repeated calls within a frame return the same array. Keyboard and mouse
 * states are kept from the previous poll to derive transitions, so these edges assume one poll per
 * frame. The game's camera converts screen positions to world pixels. SupportedGestures maps the
 * chosen touch method to the gesture types it enables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeLio.Games.BaseClasses.Portable
{

	public abstract class HumanGamePlayer : GamePlayer
	{

		public HumanGamePlayer(GameBase game)
		{
			_game = game;
		}

		/// <summary>
		/// Holds the events built for the frame at _totalGameTime and is returned unchanged until
		/// the total game time changes.
		/// </summary>
		InputEvent[] _cachedInputEvents;
		Double _totalGameTime;
		KeyboardState _previousKeyboardState, _currentKeyboardState;
		MouseState _previousMouseState, _currentMouseState;
		GameBase _game;

		public override InputEvent[] GetInputEventsForGameTime(GameTime gameTime)
		{
			// Rebuilds when the time differs or is still 0, so calls at time 0 rebuild every time
			// instead of using the cache.
			if (_totalGameTime == 0 || _totalGameTime != gameTime.TotalGameTime.TotalMilliseconds)
			{
				_totalGameTime = gameTime.TotalGameTime.TotalMilliseconds;

				var list = new List<InputEvent>();

				list.AddRange(GetUnhandledHardwareEvents(gameTime));

				if (IsKeyboardSupported)
				{
					// Moving current into previous before polling makes the last polled state the
					// baseline for detecting releases.
					_previousKeyboardState = _currentKeyboardState;
					_currentKeyboardState = Microsoft.Xna.Framework.Input.Keyboard.GetState();

					var currentlyPressed = _currentKeyboardState.GetPressedKeys();

					var prev = _previousKeyboardState.GetPressedKeys();

					// Every key still down produces a Down event on each frame, not only on its
					// first press.
					foreach (var key in _currentKeyboardState.GetPressedKeys().Where(k => k != Keys.None))
					{
						var e = new KeyboardInputEvent()
						{
							Key = key,
							State = KeyState.Down
						};
						list.Add(e);
					}

					// A key that was down at the last poll but is not down now produces one Up
					// event.
					foreach (var key in prev.Where(key => !currentlyPressed.Contains(key)))
					{
						var e = new KeyboardInputEvent()
						{
							Key = key,
							State = KeyState.Up
						};
						list.Add(e);
					}
				}

				if (IsMouseSupported)
				{
					_previousMouseState = _currentMouseState;
					_currentMouseState = Mouse.GetState();

					// make a list of buttons that are pressed
					var previousPressed = _previousMouseState.GetPressedButtons();

					// buttons pressed now that were not pressed before become pressed events
					var currentButtons = _currentMouseState.GetPressedButtons();
					for (int i = 0; i < currentButtons.Length; i++)
					{

						var button = currentButtons[i];

						if (!previousPressed.Any(prev => prev == button))
						{
							var e = new MouseButtonEvent()
							{
								Button = button,
								State = MouseButtonState.Pressed,
								Position = _currentMouseState.Position,
								PixelWorldPosition = _game.Camera.ConvertScreenToWorldPixel(_currentMouseState.Position)
							};
							list.Add(e);
						}

					}

					// Mirrors the pressed pass. Only buttons that have just become released yield
					// an event, for example left pressed at the last poll and released now.
					var previousReleased = _previousMouseState.GetReleasedButtons();
					currentButtons = _currentMouseState.GetReleasedButtons();

					for (int i = 0; i < currentButtons.Length; i++)
					{

						var button = currentButtons[i];

						if (!previousReleased.Any(prev => prev == button))
						{
							var e = new MouseButtonEvent()
							{
								Button = button,
								State = MouseButtonState.Released,
								Position = _currentMouseState.Position,
								PixelWorldPosition = _game.Camera.ConvertScreenToWorldPixel(_currentMouseState.Position)
							};
							list.Add(e);
						}

					}

					// foreach button in pressedbuttons
					foreach (var button in _currentMouseState.GetPressedButtons())
					{
						// if held before
						if (previousPressed.Contains(button))
						{
							// held event
							var e = new MouseButtonEvent()
							{
								Button = button,
								State = MouseButtonState.Held,
								Position = _currentMouseState.Position,
								PixelWorldPosition = _game.Camera.ConvertScreenToWorldPixel(_currentMouseState.Position)
							};
							list.Add(e);
						}
					}

					// mouse position event update
					list.Add(new MousePositionEvent()
					{
						Position = _currentMouseState.Position,
						PixelWorldPosition = _game.Camera.ConvertScreenToWorldPixel(_currentMouseState.Position)
					});
				}

				if (IsTouchesSupported)
				{
					// Every current touch location is reported, and each keeps its own Pressed,
					// Moved or Released state from the panel.
					TouchCollection tc = Microsoft.Xna.Framework.Input.Touch.TouchPanel.GetState();
					foreach (TouchLocation t in tc)
					{
						var tle = new TouchInputEvent()
						{
							IsHandled = false,
							Position = t.Position,
							PixelWorldPosition = _game.Camera.ConvertScreenToWorldPixel(t.Position),
							Pressure = t.Pressure,
							State = t.State
						};
						list.Add(tle);
					}
				}

				if (IsGesturesSupported)
				{
					// get gestures from touch panel
					while (Microsoft.Xna.Framework.Input.Touch.TouchPanel.IsGestureAvailable)
					{
						GestureSample g = Microsoft.Xna.Framework.Input.Touch.TouchPanel.ReadGesture();
						var e = new GestureInputEvent
						{
							GestureType = g.GestureType,
							Delta = g.Delta,
							Delta2 = g.Delta2,
							IsHandled = false,
							Position = g.Position,
							PixelWorldPosition = _game.Camera.ConvertScreenToWorldPixel(g.Position),
							Position2 = g.Position2,
							PixelWorldPosition2 = _game.Camera.ConvertScreenToWorldPixel(g.Position2)
						};
						list.Add(e);
					}
				}

				if (IsGamepadSupported)
				{

				}

				// The array is shared by all calls for the frame, so IsHandled set by one consumer
				// is seen by later GetUnhandled calls.
				_cachedInputEvents = list.ToArray();
			}

			return _cachedInputEvents;
		}

		public GestureType SupportedGestures
		{
			get
			{
				// Only FlickStyle enables gestures, combining tap and flick as flags. A value
				// outside the three known methods throws.
				switch (TouchControlMethodChosen)
				{
					case TouchControlMethod.ArcadeStyle:
					case TouchControlMethod.HomingInStyle:
						return GestureType.None;
					case TouchControlMethod.FlickStyle: return GestureType.Tap | GestureType.Flick;
					default:
						throw new InvalidOperationException();
				}
			}
		}

	}

}
