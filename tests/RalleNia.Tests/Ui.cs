using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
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

        /// <summary>
        /// Starts the program's main window as Program.Main does, on the program's own App.config
        /// (what an earlier test saved is put back) with the given key/value settings changed, and
        /// with message boxes answered.
        /// </summary>
        public static FrmMain StartMain(params string[] settings)
        {
            File.Copy("RalleNia.exe.config", AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, true);
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            for (int i = 0; i < settings.Length; i += 2)
                config.AppSettings.Settings[settings[i]].Value = settings[i + 1];
            config.Save();
            // RefreshSection is a no-op on Mono, which keeps the configuration it read first.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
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

        /// <summary>A setting as the program saved it in its config file.</summary>
        public static string Saved(string key)
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key].Value;
        }

        /// <summary>Puts one package in front of the volume stand-ins: "length width height angle", or "" for none.</summary>
        public static void Scene(string scene)
        {
            string path = Path.GetFullPath("scene.txt");
            File.WriteAllText(path, scene);
            Environment.SetEnvironmentVariable("VOLUME_SCENE", path);
        }

        /// <summary>Opens the volume window on the given device from the main window's menu.</summary>
        public static FrmVolumeMeasure OpenVolume(FrmMain main, string device)
        {
            FrmMain.sysconfig.pickupConfig.VolumeDevice = device;
            main.msVolumeCamera.PerformClick();
            Wait(500);
            return Get<FrmVolumeMeasure>(main, "frmVolume");
        }

        public static string[] Sizes(FrmVolumeMeasure volume)
        {
            return new[] { "lbShowLength", "lbWidth", "lbHeight", "lbShowVolume" }.Select(n => Get<Label>(volume, n).Text).ToArray();
        }

        /// <summary>Hands a barcode to the windows as a scanner does: typed into the main window, then Enter.</summary>
        public static void Barcode(FrmMain main, string barcode)
        {
            Get<TextBox>(main, "tbBarcode").Text = barcode;
            Call(main, "tbBarcode_KeyDown", main, new KeyEventArgs(Keys.Enter));
        }

        public static void Close(Form form)
        {
            form.Close();
            form.Dispose();
            Wait(300);
        }
    }
}
