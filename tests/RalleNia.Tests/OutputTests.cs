/*
 * Checks how a measurement leaves the program: to a serial port, to another window, or as keys to
 * a focused text box, and how the line is formatted. Proc runs socat as a receiver, and a
 * background thread collects its output for the test to read after it triggers a measurement. Open
 * starts the main window with auto-send on and voice off, applies the test's own settings, then
 * opens the volume window on Doki. Sends puts a barcode and weight straight into the window and
 * releases syncMeasure. Each test's constructor first calls Proc.Scene, which closes leftover
 * forms and restores the 305x204x150 package.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static RalleNia.FrmMain;

namespace RalleNia.Tests
{
    /// <summary>socat or a stand-in, its output collected; Dispose kills it, then runs Then.</summary>
    sealed class Proc : IDisposable
    {
        /// <summary>
        /// Made once, when the class loads, and shared by every pty, socket and file the tests
        /// create; CreateDirectory returns the existing folder if it is already there.
        /// </summary>
        public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rallenia-tests")).FullName;
        readonly Process p;
        readonly StringBuilder text = new StringBuilder();
        /// <summary>
        /// Runs after the process is killed; ScaleTests chains a pty pair's Dispose here. The empty
        /// default lets Dispose call it unconditionally.
        /// </summary>
        public Action Then = delegate { };

        public Proc(string file, string args, string creates = null)
        {
            // The stale file is deleted first, so the wait below ends only once this process has
            // made it again.
            if (creates != null) File.Delete(creates);
            p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true });
            // Reads one char at a time, so text shows up without waiting for a newline; Read
            // returns -1 at end of stream, ending the loop. The lock pairs with the one in Text.
            new Thread(() => { int c; while ((c = p.StandardOutput.Read()) >= 0) lock (text) text.Append((char)c); }) { IsBackground = true }.Start();
            // With creates null the condition is true at once; otherwise this waits up to 3 s for
            // the link or socket to appear.
            Ui.Pump(() => creates == null || File.Exists(creates), 3000);
        }

        public static string At(string name) { return Path.Combine(Dir, name); }

        /// <summary>The package under the volume camera stand-in, the stand-in windows in Dir, no forms a failed test left.</summary>
        public static void Scene()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.IsDisposed).ToList())
                Ui.Close(form);
            Ui.Scene("305 204 150 0");
            // Points the program's window lookup at Dir, where Window creates a socket named after
            // each window title.
            Environment.SetEnvironmentVariable("USER32_WINDOWS", Dir);
        }

        /// <summary>
        /// Copies one way: what the program writes to the pty linked at At(name) appears on stdout.
        /// wait-slave holds socat until that end is opened.
        /// </summary>
        public static Proc Serial(string name) { return new Proc("socat", $"-u pty,raw,echo=0,wait-slave,link={At(name)} STDOUT", At(name)); }

        /// <summary>
        /// A Unix socket named after the window title; bytes the program sends to that "window"
        /// become Text.
        /// </summary>
        public static Proc Window(string title) { return new Proc("socat", $"-u UNIX-LISTEN:{At(title)} STDOUT", At(title)); }

        public string Text { get { lock (text) return text.ToString(); } }

        /// <summary>
        /// Waits for at least n chars, then 100 ms more, so any extra output still arrives and
        /// makes an equality check fail.
        /// </summary>
        public string Read(int n) { Ui.Pump(() => Text.Length >= n); Ui.Wait(100); return Text; }

        /// <summary>
        /// s.Length serves as the byte count because ASCII encodes each char as one byte.
        /// </summary>
        public void Write(string s) { p.StandardInput.BaseStream.Write(Encoding.ASCII.GetBytes(s), 0, s.Length); p.StandardInput.BaseStream.Flush(); }

        public void Dispose()
        {
            // Kill throws InvalidOperationException once the process has already exited; this is
            // ignored so that Then still runs.
            try { p.Kill(); p.WaitForExit(); } catch (InvalidOperationException) { }
            Then();
        }
    }

    public class OutputTests
    {
        public OutputTests() { Proc.Scene(); }

        internal static FrmVolumeMeasure Open(out FrmMain main, Action set, params string[] settings)
        {
            main = Ui.StartMain(settings);
            sysconfig.pickupConfig.AutoSend = 1;
            sysconfig.assistantCfg.CloseVoice = 1;
            set();
            return Ui.OpenVolume(main, "Doki");
        }

        static void Sends(string line, Proc receiver, Action set)
        {
            FrmVolumeMeasure vol = Open(out FrmMain main, set);
            // The sizes come from the 305 204 150 scene; setting syncMeasure releases the
            // measurement that waits on it.
            vol.strDecodeOut = "BC";
            vol.strWeightOut = "2.5";
            vol.syncMeasure.Set();
            // The length of the expected line decides how many chars to wait for.
            string got = receiver.Read(line.Length);
            Ui.Close(main);
            Assert.Equal(line, got);
        }

        [Fact]
        public void SerialPortGetsTheMeasurementOfTheScannedBarcode()
        {
            using (Proc port = Proc.Serial("out"))
            {
                Open(out FrmMain main, () =>
                {
                    sysconfig.assistantCfg.UartBindOutput = 1;
                    sysconfig.outputPortCfg.OutputSerialPortName = Proc.At("out");
                });
                Ui.Barcode(main, "BC1");
                // 15 is the length of "BC1,305,204,150".
                Assert.Equal("BC1,305,204,150", port.Read(15));
                Ui.Close(main);
            }
        }

        [Fact]
        public void AbsentOutputPortIsReportedAndMeasuringGoesOn()
        {
            FrmMain main = Ui.StartMain();
            sysconfig.pickupConfig.AutoSend = 1;
            sysconfig.assistantCfg.CloseVoice = 1;
            sysconfig.assistantCfg.UartBindOutput = 1;
            sysconfig.outputPortCfg.OutputSerialPortName = Proc.At("absent");
            // ShiYin shows the volume: 305 * 204 * 150 = 9333000.
            FrmVolumeMeasure vol = Ui.OpenVolume(main, "ShiYin");
            Ui.Barcode(main, "BC2");
            // The first barcode is measured even though the output port cannot be opened.
            Assert.True(Ui.Pump(() => Ui.Sizes(vol)[3] == "9333000"));
            Ui.Scene("500 300 200 0");
            Ui.Barcode(main, "BC3");
            // The new scene gives 500 * 300 * 200 = 30000000, so measuring continued after the
            // failed output; Single below requires exactly one message over both barcodes.
            Assert.True(Ui.Pump(() => Ui.Sizes(vol)[3] == "30000000"));
            Assert.Equal("请检查输出串口是否正常连接\n", Ui.Messages.Single());
            Ui.Close(main);
        }

        [Fact]
        public void AppWindowGetsTheMeasurementAsCopyData()
        {
            using (Proc app = Proc.Window("App"))
                Sends("BC,305,204,150\0", app, () => { sysconfig.assistantCfg.AppOutput = 1; sysconfig.assistantCfg.AppName = "App"; });
        }

        [Fact]
        public void TitledWindowGetsTheMeasurementAsKeystrokes()
        {
            using (Proc win = Proc.Window("Express"))
                Sends("BC,305,204,150\r", win, () => { sysconfig.assistantCfg.HandleBindOutput = 1; sysconfig.pickupConfig.WindowTitle = "Express"; });
        }

        [Fact]
        public void FocusedTextBoxGetsTheMeasurementAsKeystrokes()
        {
            FrmVolumeMeasure vol = Open(out FrmMain main, () => { sysconfig.assistantCfg.HandleBindOutput = 1; sysconfig.pickupConfig.FocusPush = 1; });
            string entered = null;
            TextBox box = new TextBox();
            // Enter marks the end of the typed line, so the box's text is captured at that moment.
            box.KeyPress += (s, e) => { if (e.KeyChar == '\r') entered = box.Text; };
            Form form = new Form { Controls = { box } };
            form.Show();
            box.Focus();
            // No window manager under Xvfb: SendKeys finds the form by the X input focus.
            Process.Start("xdotool", "windowfocus --sync " + form.Handle).WaitForExit();
            vol.strDecodeOut = "BC";
            vol.syncMeasure.Set();
            Ui.Pump(() => entered != null);
            Assert.Equal("BC,305,204,150", entered);
            Ui.Close(form);
            Ui.Close(main);
        }

        /// <summary>cameraType 2 (serial): no barcode, volume appended; WeightTrigger 1: no barcode; weight only with
        /// WeightEnable 1 and RealTimeWeight 0; CustomFlag 3: centimetres, halves up; 4: volume alone.</summary>
        [Theory]
        [InlineData(true, 2, 0, 1, 0, 0, "2.5,305,204,150,9333000")]
        [InlineData(false, 0, 1, 0, 0, 0, "305,204,150\r")]
        [InlineData(false, 0, 0, 1, 0, 0, "BC,2.5,305,204,150\r")]
        [InlineData(false, 0, 0, 1, 1, 0, "BC,305,204,150\r")]
        [InlineData(false, 0, 0, 0, 0, 3, "BC,31,20,15\r")]
        [InlineData(false, 0, 0, 0, 0, 4, "BC,9333000\r")]
        public void LineFollowsTheFormatSettings(bool serial, int camera, int weightTrigger, int weightEnable, int realTime, int custom, string line)
        {
            // Worked example for CustomFlag 3: 305 / 10 = 30.5 rounds to 31, 20.4 to 20, and 15
            // stays 15, giving "BC,31,20,15"; the volume 9333000 is 305 * 204 * 150.
            using (Proc receiver = serial ? Proc.Serial("out") : Proc.Window("Express"))
                Sends(line, receiver, () =>
                {
                    // w aliases the sysconfig field, so the writes below land in the configuration
                    // the program reads.
                    ref clsApp.WeightParasConfig w = ref sysconfig.weightParaCfg;
                    sysconfig.assistantCfg.UartBindOutput = serial ? 1 : 0;
                    sysconfig.outputPortCfg.OutputSerialPortName = Proc.At("out");
                    sysconfig.assistantCfg.HandleBindOutput = 1;
                    sysconfig.pickupConfig.WindowTitle = "Express";
                    sysconfig.cameraType = camera;
                    sysconfig.customCfg.CustomFlag = custom;
                    w.WeightTrigger = weightTrigger;
                    w.WeightEnable = weightEnable;
                    w.RealTimeWeight = realTime;
                });
        }
    }
}
