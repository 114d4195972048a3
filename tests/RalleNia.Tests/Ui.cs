using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalleNia.Tests
{
    /// <summary>
    /// Drives the program's windows from a test: pumps the message loop, reads private members,
    /// and answers the message boxes the program shows.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult Answer = DialogResult.Yes;
        static System.Windows.Forms.Timer boxCloser;

        public static bool Pump(Func<bool> until, int ms = 8000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return until();
        }

        public static void Wait(int ms) { Pump(() => false, ms); }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        /// <summary>Starts the program's main window as Program.Main does, with message boxes answered.</summary>
        public static FrmMain StartMain()
        {
            Messages.Clear();
            Answer = DialogResult.Yes;
            if (boxCloser == null)
            {
                boxCloser = new System.Windows.Forms.Timer { Interval = 50 };
                boxCloser.Tick += delegate { CloseMessageBoxes(); };
                boxCloser.Start();
            }
            FrmMain main = new FrmMain();
            main.Show();
            return main;
        }

        static void CloseMessageBoxes()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add(Get<string>(box, "msgbox_text"));
                Button button = box.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == Answer) ?? box.Controls.OfType<Button>().First();
                button.PerformClick();
            }
        }

        public static void Close(Form form)
        {
            form.Close();
            form.Dispose();
            Wait(300);
        }
    }
}
