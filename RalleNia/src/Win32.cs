/*
 * Declares the user32 functions used to find a window by its title and send it messages.
 */
using System;
using System.Runtime.InteropServices;

namespace RalleNia
{
    /// <summary>
    /// user32 calls that hand the measurement to another program's window.
    /// </summary>
    public class Win32
    {
        public enum Msgs
        {
            WM_COPYDATA = 0x004A,
            WM_CHAR = 0x0102
        }

        /// <summary>
        /// Strings are passed as ANSI; a null class name matches any class, and IntPtr.Zero comes
        /// back when no window has that title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowA", CharSet = CharSet.Ansi)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref CopyDataStruct lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
    }
}
