// A stand-in for Windows' Screen Saver settings dialog, and no more: it starts
// "Viper2.exe /p HANDLE" with the handle of its preview area, and hides that area when it is
// closed, which ends the preview as on Windows.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

static class PreviewHost
{
    static void Main()
    {
        Form host = new Form();
        host.Text = "Screen Saver Settings";
        host.ClientSize = new Size(360, 280);

        Panel preview = new Panel();
        preview.BackColor = Color.Gray;
        preview.SetBounds(20, 20, 320, 240);
        host.Controls.Add(preview);

        Process saver = null;
        host.Shown += delegate
        {
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Viper2.exe");
            saver = Process.Start("mono", "\"" + program + "\" /p " + preview.Handle);
        };
        host.FormClosing += delegate
        {
            preview.Hide();
            Application.DoEvents();
            if (saver != null)
            {
                saver.WaitForExit(5000);
            }
        };
        Application.Run(host);
    }
}
