/*
 * Starts the tray application: it enables visual styles, runs the message loop with
 * MainApplication until ExitThread ends it, then disposes it.
 */
using System;
using System.Windows.Forms;

namespace solnetro.snomtastic.systray
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
        

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(true);

            MainApplication tray = new MainApplication();
            Application.Run(tray);
            tray.Dispose();

        }
    }
}
