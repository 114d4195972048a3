/*
 * Static wrappers that pass text, caption and buttons unchanged to MessageBox.Show and return its
 * DialogResult, so callers show these dialogs through one class.
 */
using System.Windows.Forms;

namespace RalleNia
{
    /// <summary>
    /// Message boxes of the volume windows.
    /// </summary>
    public static class MsgBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }
    }
}
