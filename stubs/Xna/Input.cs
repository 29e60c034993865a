// A stand-in for XNA 3.1's input: the keyboard and the mouse are read from the game window, and
// there is no game pad.
namespace Microsoft.Xna.Framework.Input {

	using System.Linq;
	using System.Windows.Forms;

	/// <summary>
	/// The values are Windows' virtual-key codes, as in WinForms' Keys.
	/// </summary>
	public enum Keys {
		None = 0
	}

	public enum ButtonState {
		Released, Pressed
	}

	public struct KeyboardState {
		private readonly Keys[] pressedKeys;

		internal KeyboardState(Keys[] pressedKeys) {
			this.pressedKeys = pressedKeys;
		}

		public Keys[] GetPressedKeys() {
			return pressedKeys ?? new Keys[0];
		}
	}

	public static class Keyboard {
		/// <summary>
		/// The keys held down in the game window.
		/// </summary>
		public static KeyboardState GetState() {
			GameWindow window = GameWindow.current;
			return new KeyboardState(window == null ? null : window.ReadKeys().Select(key => (Keys)key).ToArray());
		}
	}

	public struct MouseState {
		public int X { get; internal set; }
		public int Y { get; internal set; }
		public int ScrollWheelValue { get; internal set; }
		public ButtonState LeftButton { get; internal set; }
		public ButtonState MiddleButton { get; internal set; }
		public ButtonState RightButton { get; internal set; }
		public ButtonState XButton1 { get; internal set; }
		public ButtonState XButton2 { get; internal set; }
	}

	public static class Mouse {
		/// <summary>
		/// The pointer's position in the game window, the buttons held in it and the sum of the
		/// wheel's turns over it.
		/// </summary>
		public static MouseState GetState() {
			GameWindow window = GameWindow.current;
			if (window == null || window.IsDisposed) {
				return new MouseState();
			}
			System.Drawing.Point position = window.PointToClient(Cursor.Position);
			MouseButtons buttons = window.ReadButtons();
			return new MouseState {
				X = position.X,
				Y = position.Y,
				ScrollWheelValue = window.scrollWheelValue,
				LeftButton = State(buttons, MouseButtons.Left),
				MiddleButton = State(buttons, MouseButtons.Middle),
				RightButton = State(buttons, MouseButtons.Right),
				XButton1 = State(buttons, MouseButtons.XButton1),
				XButton2 = State(buttons, MouseButtons.XButton2)
			};
		}

		private static ButtonState State(MouseButtons buttons, MouseButtons button) {
			return (buttons & button) == button ? ButtonState.Pressed : ButtonState.Released;
		}
	}

	/// <summary>
	/// No pad is connected here.
	/// </summary>
	public struct GamePadState {
	}

	public static class GamePad {
		public static GamePadState GetState(PlayerIndex playerIndex) {
			return new GamePadState();
		}
	}
}
