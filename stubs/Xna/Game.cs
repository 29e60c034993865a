// A stand-in for XNA 3.1's game loop: a WinForms window, a device that renders nothing, and about
// 60 updates and draws a second until Exit() closes the window.
namespace Microsoft.Xna.Framework {

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;

	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	public enum PlayerIndex {
		One
	}

	public class GameTime {
		public GameTime(TimeSpan totalGameTime, TimeSpan elapsedRealTime, bool isRunningSlowly) {
			TotalGameTime = totalGameTime;
			ElapsedRealTime = elapsedRealTime;
			IsRunningSlowly = isRunningSlowly;
		}

		public TimeSpan TotalGameTime { get; private set; }
		public TimeSpan ElapsedRealTime { get; private set; }
		public bool IsRunningSlowly { get; private set; }
	}

	/// <summary>
	/// The game's window. It keeps the input that the Input classes read: the keys and mouse
	/// buttons held down, and the wheel's sum. A key or button that went down since the last
	/// reading counts as held, so that a press shorter than a frame is not lost.
	/// </summary>
	public class GameWindow : Form {
		internal static GameWindow current;
		private readonly HashSet<Keys> keysDown = new HashSet<Keys>();
		private readonly HashSet<Keys> keysStruck = new HashSet<Keys>();
		private MouseButtons buttonsDown;
		private MouseButtons buttonsStruck;
		internal int scrollWheelValue;

		internal GameWindow() {
			current = this;
			BackColor = System.Drawing.Color.Black;
			StartPosition = FormStartPosition.Manual;
			KeyDown += (sender, e) => { keysDown.Add(e.KeyCode); keysStruck.Add(e.KeyCode); };
			KeyUp += (sender, e) => keysDown.Remove(e.KeyCode);
			MouseDown += (sender, e) => { buttonsDown |= e.Button; buttonsStruck |= e.Button; };
			MouseUp += (sender, e) => buttonsDown &= ~e.Button;
			MouseWheel += (sender, e) => scrollWheelValue += e.Delta;
		}

		internal Keys[] ReadKeys() {
			Keys[] keys = keysDown.Union(keysStruck).ToArray();
			keysStruck.Clear();
			return keys;
		}

		internal MouseButtons ReadButtons() {
			MouseButtons buttons = buttonsDown | buttonsStruck;
			buttonsStruck = MouseButtons.None;
			return buttons;
		}
	}

	public class Game : IDisposable {
		private static readonly TimeSpan FrameSlot = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

		internal GraphicsDeviceManager graphicsDeviceManager;
		private bool exiting;

		public Game() {
			Window = new GameWindow();
			// Made here, so that a host can reparent the window before Run().
			IntPtr handle = Window.Handle;
			Content = new ContentManager();
		}

		public GameWindow Window { get; private set; }
		public ContentManager Content { get; private set; }

		public GraphicsDevice GraphicsDevice {
			get { return graphicsDeviceManager.GraphicsDevice; }
		}

		public void Run() {
			graphicsDeviceManager.CreateDevice(Window);
			Window.Show();
			Application.DoEvents();
			Initialize();

			Stopwatch clock = Stopwatch.StartNew();
			TimeSpan last = TimeSpan.Zero;
			TimeSpan next = FrameSlot;
			bool runningSlowly = false;
			while (!exiting && !Window.IsDisposed) {
				Application.DoEvents();
				TimeSpan now = clock.Elapsed;
				GameTime gameTime = new GameTime(now, now - last, runningSlowly);
				last = now;
				Update(gameTime);
				if (exiting || Window.IsDisposed) {
					break;
				}
				Draw(gameTime);

				TimeSpan wait = next - clock.Elapsed;
				runningSlowly = wait < TimeSpan.Zero;
				if (runningSlowly) {
					next = clock.Elapsed;
				} else {
					Thread.Sleep(wait);
				}
				next += FrameSlot;
			}
		}

		public void Exit() {
			exiting = true;
			Window.Close();
		}

		protected virtual void Initialize() {
			LoadContent();
		}

		protected virtual void LoadContent() {
		}

		protected virtual void Update(GameTime gameTime) {
		}

		protected virtual void Draw(GameTime gameTime) {
		}

		public void Dispose() {
			Window.Dispose();
		}
	}

	public class GraphicsDeviceInformation {
		public PresentationParameters PresentationParameters { get; internal set; }
	}

	public class PreparingDeviceSettingsEventArgs : EventArgs {
		public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation) {
			GraphicsDeviceInformation = graphicsDeviceInformation;
		}

		public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }
	}

	public class GraphicsDeviceManager {
		public GraphicsDeviceManager(Game game) {
			game.graphicsDeviceManager = this;
			PreferredBackBufferWidth = 800;
			PreferredBackBufferHeight = 600;
		}

		public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

		public GraphicsDevice GraphicsDevice { get; private set; }
		public bool IsFullScreen { get; set; }
		public int PreferredBackBufferWidth { get; set; }
		public int PreferredBackBufferHeight { get; set; }
		public bool SynchronizeWithVerticalRetrace { get; set; }

		/// <summary>
		/// The handlers of PreparingDeviceSettings may change the back buffer; the window takes its
		/// size, or covers the screen without a border when IsFullScreen is set.
		/// </summary>
		internal void CreateDevice(GameWindow window) {
			PresentationParameters parameters = new PresentationParameters();
			parameters.BackBufferWidth = PreferredBackBufferWidth;
			parameters.BackBufferHeight = PreferredBackBufferHeight;
			GraphicsDeviceInformation information = new GraphicsDeviceInformation();
			information.PresentationParameters = parameters;
			if (PreparingDeviceSettings != null) {
				PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
			}

			GraphicsDevice = new GraphicsDevice(window, parameters.BackBufferWidth, parameters.BackBufferHeight);
			if (IsFullScreen) {
				window.FormBorderStyle = FormBorderStyle.None;
				window.Bounds = Screen.PrimaryScreen.Bounds;
			} else {
				window.ClientSize = new Size(parameters.BackBufferWidth, parameters.BackBufferHeight);
			}
		}
	}
}
