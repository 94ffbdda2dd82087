/*
 * Starts the message loop with a new CurtainCall2 Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace Launcher
{
    internal static class Program
    {
        [MTAThread]
        private static void Main()
        {
            Application.Run(new CurtainCall2.Form1());
        }
    }
}
