using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using com.draranor.BasicAnimator;
using Xunit;

namespace com.draranor.Viper2.Tests
{
    /// <summary>
    /// The three ways Windows starts the saver, each through Program.Main, under Xvfb.
    /// </summary>
    public class JobTests
    {
        [DllImport("user32.dll")]
        static extern IntPtr GetWindowRect(IntPtr windowHandle, int[] windowRectangle);

        /// <summary>
        /// Runs a body on a thread of its own, keeping what it throws for EndsWithin.
        /// </summary>
        class Background
        {
            private readonly Thread thread;
            private Exception error;

            public Background(Action body)
            {
                thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
                thread.Start();
            }

            public void EndsWithin(int milliseconds)
            {
                Assert.True(thread.Join(milliseconds), "still running");
                Assert.Null(error);
            }
        }

        static Background StartMain(params string[] arguments)
        {
            return new Background(() => typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { arguments }));
        }

        static object Field(Type type, object instance, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(instance);
        }

        static ScreenSaver RunningSaver()
        {
            ScreenSaver screenSaver = (ScreenSaver)Field(typeof(Program), null, "screenSaver");
            return screenSaver == null || screenSaver.Window.IsDisposed ? null : screenSaver;
        }

        static int[] WindowRectangle(IntPtr handle)
        {
            int[] rectangle = new int[4];
            GetWindowRect(handle, rectangle);
            return rectangle;
        }

        [Fact]
        public void SettingsDialogShowsTheCreditsAndClosesOnOk()
        {
            SettingsForm form = null;
            string shown = null;
            Background dialog = new Background(() =>
            {
                form = new SettingsForm();
                form.Shown += delegate
                {
                    shown = String.Join("\n", form.Controls.Cast<Control>().Select(control => control.Text));
                    ((Button)form.AcceptButton).PerformClick();
                };
                Application.Run(form);
            });

            dialog.EndsWithin(10000);
            foreach (string line in new[] { Program.Title, Program.Subtitle, Program.CreditsLine1, Program.CreditsLine2, Program.CreditsLine3, Program.CreditsLine4, Program.SeeAlso, Program.Copyright })
            {
                Assert.Contains(line, shown);
            }
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void SaverKeepsFlyingAndEndsWhenThePointerMoves()
        {
            Cursor.Position = new Point(100, 100);
            Background saver = StartMain();

            // The first manoeuvre, a half turn, ends after about 200 frames; the next ones start
            // from changed(), so the fighter goes on turning, rolling or climbing.
            Thread.Sleep(8000);
            VesselAnimator fighter = (VesselAnimator)Field(typeof(ScreenSaver), RunningSaver(), "viper2Animator");
            Func<float[]> angles = () => new[] { fighter.getYaw(), fighter.getPitch(), fighter.getRoll() };
            float[] before = angles();
            Thread.Sleep(500);
            Assert.NotEqual(before, angles());

            Cursor.Position = new Point(200, 200);
            saver.EndsWithin(5000);
        }

        [Fact]
        public void PreviewRunsInsideTheHostWindowAndEndsWhenItIsHidden()
        {
            Form host = new Form();
            host.ClientSize = new Size(360, 280);
            Panel area = new Panel();
            area.SetBounds(20, 20, 320, 240);
            host.Controls.Add(area);
            host.Show();
            Application.DoEvents();

            Background saver = StartMain("/p", area.Handle.ToString());
            ScreenSaver screenSaver = null;
            for (int i = 0; i < 100 && (screenSaver == null || !WindowRectangle(screenSaver.Window.Handle).SequenceEqual(WindowRectangle(area.Handle))); i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
                screenSaver = RunningSaver();
            }
            Assert.Equal(WindowRectangle(area.Handle), WindowRectangle(screenSaver.Window.Handle));

            area.Hide();
            Application.DoEvents();
            saver.EndsWithin(5000);
            host.Close();
        }
    }
}
