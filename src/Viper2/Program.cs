/*
 * Entry point of a Windows screen saver that acts on the standard screen saver command-line
 * switches. "/c..." opens SettingsForm. "/p <handle>" runs a ScreenSaver sized to the given
 * preview window and placed inside it. Any other arguments run it full-screen. The string
 * constants are the title and credit text that ScreenSaver draws in its fading title overlay.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace com.draranor.Viper2
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// screensavers title
        /// </summary>
        public const string Title = "Viper 2";

        /// <summary>
        /// Subtitle is drawn under Title, and the four credit lines are drawn to the right of
        /// Title.
        /// </summary>
        public const string Subtitle = "screen saver";
        public const string CreditsLine1 = "Created by Alex Sample - Get it for free at http://screensavers.example/";
        public const string CreditsLine2 = "Battlestar Galactica model by Sam Modeler  (minor modifications by Chris Editor)";
        public const string CreditsLine3 = "Viper 2 model by Jordan Artist - See http://models.example/";
        public const string CreditsLine4 = "Galaxy image by NASA";
        public const string SeeAlso = "See also http://www.scifi3d.com/ and http://battlestarfanfilms.com/ for more free 3D models.";
        public const string Copyright = "All Battlestar Galactical related models, textures etc. copyright by battlestargalactica.com.";

        static ScreenSaver screenSaver;

        /// <summary>
        /// The int[4] is filled in the Win32 RECT layout: left, top, right, bottom.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetWindowRect(IntPtr windowHandle, int[] windowRectangle);

        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr childHandle, IntPtr parentHandle);

        static void Main(string[] arguments)
        {
            // StartsWith also accepts forms such as "/c:1234" that append a handle to the switch,
            // whereas "/p" must match exactly and takes the handle as a separate second argument.
            if (arguments.Length == 1 && arguments[0].StartsWith("/c"))
            {
                // Showing the configuration dialog
                Application.Run(new SettingsForm());
            }
            else if (arguments.Length == 2 && arguments[0].Equals("/p"))
            {
                // long.Parse throws if the handle argument is not a decimal number.
                long handle = long.Parse(arguments[1]);
                int[] rectangle = new int[4];
                GetWindowRect(new IntPtr(handle), rectangle);
                // Width is right minus left and height is bottom minus top, so a rectangle of (0,
                // 0, 152, 112) gives a 152 by 112 preview game.
                using (screenSaver = new ScreenSaver(true, rectangle[2] - rectangle[0], rectangle[3] - rectangle[1]))
                {
                    // Re-parenting makes the game window a child of the preview host, so it
                    // renders inside that area.
                    SetParent(screenSaver.Window.Handle, new IntPtr(handle));

                    // Running the screensaver.
                    screenSaver.Run();
                }
            }
            else
            {
                // This covers "/s", no arguments and any unrecognised switch; the parameterless
                // constructor passes isPreview false, so the run is full-screen.
                using (screenSaver = new ScreenSaver())
                {
                    // Running the screensaver.
                    screenSaver.Run();
                }
            }
        }
    }
}
