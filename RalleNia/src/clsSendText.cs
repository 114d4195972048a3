using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RalleNia
{
    /// <summary>
    /// Types the measurement where the keyboard focus is, or into another program's window.
    /// </summary>
    public class clsSendText
    {
        public void SendToCursor(string text, bool enter)
        {
            // SendKeys reads + ^ % ~ ( ) { } [ ] as commands, so they are sent inside braces.
            SendKeys.SendWait(Regex.Replace(text, @"[+^%~(){}\[\]]", "{$0}") + (enter ? "{ENTER}" : ""));
        }

        public void SendToHandle(IntPtr hWnd, string text, bool enter)
        {
            foreach (char c in enter ? text + "\r" : text)
            {
                Win32.SendMessage(hWnd, (int)Win32.Msgs.WM_CHAR, c, 0);
            }
        }

        public void SendToWindow(string title, string text, bool enter)
        {
            SendToHandle(Win32.FindWindow(null, title), text, enter);
        }
    }
}
