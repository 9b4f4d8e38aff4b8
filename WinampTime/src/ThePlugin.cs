/*
 * Provides a time source that reads a media player's playback position. It finds the player's main
 * window by class name and sends it an IPC window message. Each read of CurrentTime repeats the
 * lookup and the query, so no handle or state is kept between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LLPluginBase;

namespace WinampTime
{
    public class ThePlugin : ILLTimeSourcePlugin
    {
        private const string winampWindow = "Winamp v1.x";
        private const int WA_NOTHING = 0;
        /// <summary>
        /// Equals WM_USER (1024); the specific request code is passed in lParam rather than in the
        /// message number.
        /// </summary>
        private const int WM_WA_IPC = 1024;
        private const int IPC_GETOUTPUTTIME = 105;

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(
            [MarshalAs(UnmanagedType.LPTStr)] string lpClassName,
            [MarshalAs(UnmanagedType.LPTStr)] string lpWindowName
        );

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int SendMessageA(
            IntPtr hwnd, int wMsg, int wParam, uint lParam
        );

        public string Name
        {
            get { return "Winamp Time Plugin"; }
        }

        public string Description
        {
            get { return "Gets the time of the current track in Winamp as a timing source"; }
        }

        public string Author
        {
            get { return "Jane Doe, Example Studio Ltd"; }
        }

        public string Version
        {
            get { return "1.0"; }
        }

        public UserControl ConfigPanel
        {
            get { return null; }
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }

        public Int64 CurrentTime
        {
            get
            {
                // Looks up the window by class name only; the null title matches any window title.
                IntPtr winampWin = FindWindow(winampWindow, null);
                // The int reply is widened to Int64 unchanged, with no unit conversion.
                return (Int64)SendMessageA(winampWin, WM_WA_IPC, 0, IPC_GETOUTPUTTIME);
            }
        }
    }
}
