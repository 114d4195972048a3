using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using static RalleNia.FrmMain;

namespace RalleNia.Tests
{
    public class ScaleTests
    {
        public ScaleTests() { Proc.Scene(); }

        /// <summary>A stand-in from stubs/serial at the far end of a pty pair whose near end is At(name).
        /// Dispose ends both.</summary>
        static Proc Setup(string name, string script)
        {
            // stubs is found by walking five directories up from the folder holding the test
            // binaries.
            string dev = Proc.At(name + "-dev"), stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/serial/");
            Proc pair = new Proc("socat", $"pty,raw,echo=0,link={Proc.At(name)} pty,raw,echo=0,link={dev}", dev);
            Proc standIn = new Proc("python3", $"-u {stubs}{script} {dev}");
            Ui.Wait(500); // till it has opened its end
            standIn.Then = pair.Dispose;
            return standIn;
        }

        static string Text(Form form, string label) { return Ui.Get<Label>(form, label).Text; }

        [Fact]
        public void StableWeightIsShownHandedOnAndTriggersTheMeasurement()
        {
            using (Setup("scale", "scale.py --weight 2.5 --reverse 1"))
            {
                FrmVolumeMeasure vol = OutputTests.Open(out FrmMain main, () => sysconfig.weightParaCfg.WeightTrigger = 1, "WeightEnable", "1", "SerPortName", Proc.At("scale"));
                Assert.True(Ui.Pump(() => Text(vol, "lbShowVolume") == "9333000"));
                Assert.Equal("2.5", Text(main, "lbWeight"));
                Assert.Equal("2.5", vol.strWeightOut);
                Ui.Close(main);
            }
        }

        [Fact]
        public void ScaleFaultsAreShownAndTheProgramGoesOn()
        {
            // A port that does not exist: the message is expected and the window must stay
            // visible.
            FrmMain absent = Ui.StartMain("WeightEnable", "1", "SerPortName", Proc.At("absent")); // no such port
            Ui.Wait(500);
            Assert.Contains("请确定串口连接是否正常！", Ui.Messages);
            Assert.True(absent.Visible);
            Ui.Close(absent);
            File.WriteAllText(Proc.At("weight"), "abc");
            using (Setup("scale", "scale.py --reverse 1 --weight-file " + Proc.At("weight")))
            {
                FrmMain main = Ui.StartMain("WeightEnable", "1", "SerPortName", Proc.At("scale"));
                Assert.True(Ui.Pump(() => Ui.Messages.Contains("秤的输出格式不正确！")));
                File.WriteAllText(Proc.At("weight"), "3.75");
                Assert.True(Ui.Pump(() => Text(main, "lbWeight") == "3.75"));
                Ui.Close(main);
            }
        }

        [Fact]
        public void LightIsOnWhileTheProgramRuns()
        {
            using (Proc box = Setup("signal", "signalcontrol.py"))
            {
                FrmMain main = Ui.StartMain("SingalControlEnable", "1", "SingalControlPortName", Proc.At("signal"));
                // 6 chars is "Y1 on\n"; closing the program adds "Y1 off\n", 13 chars in all.
                Assert.Equal("Y1 on\n", box.Read(6));
                Ui.Close(main);
                Assert.Equal("Y1 on\nY1 off\n", box.Read(13));
            }
        }

        /// <summary>The controller's input reply as clsSignalControl reads it: X1 set starts the measurement, input 0 does
        /// not. Mono never raises DataReceived, so the test raises it in its place on a worker thread, as Windows does when
        /// bytes arrive.</summary>
        [Fact]
        public void InputX1TriggersTheMeasurement()
        {
            using (Proc box = Setup("signal", "signalcontrol.py --input-file " + Proc.At("input")))
            {
                FrmVolumeMeasure vol = OutputTests.Open(out FrmMain main, delegate { }, "SingalControlEnable", "1", "SingalControlPortName", Proc.At("signal"));
                object control = Ui.Get<object>(main, "signalControl");
                SerialPort port = Ui.Get<SerialPort>(control, "m_SpCom");
                // SerialDataReceivedEventArgs has no public constructor, so it is built by
                // reflection with SerialData.Chars.
                object chars = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
                Action<string> reply = input =>
                {
                    File.WriteAllText(Proc.At("input"), "0x" + input);
                    Assert.True(Ui.Pump(() => box.Text.Contains("input " + input + " sent") && port.BytesToRead == 6));
                    Task handler = Task.Run(() => Ui.Call(control, "ReceiveSignalControlData", port, chars));
                    // Pump keeps the UI thread handling messages while the handler runs, which a
                    // plain wait on the task would not.
                    Assert.True(Ui.Pump(() => handler.Status == TaskStatus.RanToCompletion));
                };
                reply("00");
                Ui.Wait(1000);
                // After input 00 and a full second, no measurement has started.
                Assert.Equal("---", Text(vol, "lbShowVolume"));
                reply("01");
                Assert.True(Ui.Pump(() => Text(vol, "lbShowVolume") == "9333000"));
                Ui.Close(main);
            }
        }

        /// <summary>socat writing to the pty "rule"; Fed opens a scale port on it once the frames are buffered there.</summary>
        static Proc Feeder() { return new Proc("socat", $"-u STDIN pty,raw,echo=0,link={Proc.At("rule")}", Proc.At("rule")); }

        static clsSerPort Fed(Proc feeder, string frames)
        {
            // A fresh configuration object: the "rule" pty, 9600 baud, 1 stop bit.
            sysconfig.serialPortCfg = new clsApp.SerialPortConfig { SerPortName = Proc.At("rule"), SerBaudRate = 9600, SerStop = 1 };
            clsSerPort port = new clsSerPort();
            feeder.Write(frames);
            // The port exists before the frames are written, and parsing waits until every byte is
            // available.
            Ui.Pump(() => port.PortAvailableData() == frames.Length);
            return port;
        }

        /// <summary>PortDataReceived keeps the next-to-last of the readings between '+', once there are three.</summary>
        [Fact]
        public void ReceivedReadingsGiveTheNextToLast()
        {
            using (Proc scale = Feeder())
            {
                // Three readings, 1200, 1250 and 1300; the next-to-last is 1250.
                clsSerPort port = Fed(scale, "+001200+001250+001300");
                port.PortDataReceived(clsSerPort.tag_Scale_Brand.Scale_YaoHua);
                Assert.Equal(1250, port.average);
                port.ClosePort();
            }
        }

        /// <summary>Fields between '=' count at WeightLen - 1 characters, reversed with IsReversal "1"; stable when the
        /// last StableSampleCount (5) spread within StablePrecision, as (max + min) / 2.</summary>
        [Theory]
        [InlineData("=52.1000=52.1000=52.1000=52.1000=52.1000", "1", 8, 0.01, 1.25)]
        [InlineData("=0001.20=0001.22=0001.19=0001.21=0001.20", "0", 8, 0.05, 1.205)]
        [InlineData("=0001.20=0001.22=0001.19=0001.21=0001.20", "0", 8, 0.02, null)]
        [InlineData("=0009.00=0001.20=0001.20=0001.20=0001.20=0001.20", "0", 8, 0.01, 1.2)]
        [InlineData("=001.25=001.25=001.25=001.25=001.25", "0", 8, 0.01, null)]
        [InlineData("=001.25=001.25=001.25=001.25=001.25", "0", 7, 0.01, 1.25)]
        public void StableWeightRules(string frames, string reversal, int weightLen, double precision, double? stable)
        {
            using (Proc scale = Feeder())
            {
                // Worked examples: "52.1000" reversed is "0001.25", i.e. 1.25. In row 2 the five
                // values span 1.19 to 1.22, a spread of 0.03, which passes 0.05 and gives (1.22 +
                // 1.19) / 2 = 1.205, but fails 0.02. In row 4 the leading 9.00 falls outside the
                // last five. A field "001.25" has 6 chars, so it matches only WeightLen 7.
                sysconfig.weightParaCfg = new clsApp.WeightParasConfig
                { IDentifier = "=", WeightLen = weightLen, IsReversal = reversal, StableSampleCount = 5, StablePrecision = (float)precision };
                clsSerPort port = Fed(scale, frames);
                port.readRealWeight(false);
                float weight = 0;
                Assert.Equal(stable.HasValue, port.readStableWeight(ref weight));
                if (stable.HasValue)
                    Assert.Equal(stable.Value, weight, 3);
                port.ClosePort();
            }
        }
    }
}
