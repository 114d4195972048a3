using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.XSSF.UserModel;
using Xunit;

namespace RalleNia.Tests
{
    public class VolumeTests
    {
        static FrmVolumeMeasure Measure(FrmMain main, string device, string scene)
        {
            Ui.Scene(scene);
            FrmVolumeMeasure volume = Ui.OpenVolume(main, device);
            // TickCount makes the barcode differ on each call.
            Ui.Barcode(main, "PKG" + Environment.TickCount);
            // The result is not checked here; callers assert on the labels afterwards.
            Ui.Pump(() => Ui.Sizes(volume)[3] != "---", 4000);
            return volume;
        }

        /// <summary>Draws the calibration rectangle on the view, given in the camera's 640x480 pixels.</summary>
        static void Drag(FrmVolumeMeasure volume, int x0, int y0, int x1, int y1)
        {
            // zoom maps camera pixels to the control's pixels; a view 960 wide gives 1.5, so x 80
            // becomes 120.
            double zoom = Ui.Get<PictureBox>(volume, "pbVolumeView").Width / 640.0;
            x0 = (int)Math.Ceiling(x0 * zoom); y0 = (int)Math.Ceiling(y0 * zoom); x1 = (int)Math.Ceiling(x1 * zoom); y1 = (int)Math.Ceiling(y1 * zoom);
            // A press at one corner, then a move with the left button held to the other, draws the
            // rectangle.
            Ui.Call(volume, "pbVolumeView_MouseDown", volume, new MouseEventArgs(MouseButtons.Left, 1, x0, y0, 0));
            Ui.Call(volume, "pbVolumeView_MouseMove", volume, new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
        }

        [Theory]
        [InlineData("Doki")]
        [InlineData("ShiYin")]
        public void BarcodeMeasuresThePackageAndMarksItsCorners(string device)
        {
            FrmMain main = Ui.StartMain();
            FrmVolumeMeasure volume = Measure(main, device, "600 400 300 0");
            // 600 * 400 * 300 = 72000000, and one line is drawn per corner.
            Assert.Equal(new[] { "600", "400", "300", "72000000" }, Ui.Sizes(volume));
            Assert.Equal(4, Ui.Get<System.Collections.IList>(volume, "lines").Count);
            Ui.Close(main);
        }

        [Fact]
        public void CoreDeviceRefusesWithoutAuthorization()
        {
            FrmMain main = Ui.StartMain();
            FrmVolumeMeasure volume = Measure(main, "Core", "600 400 300 0");
            Ui.Call(volume, "tsbVolumeTrigger_Click", null, EventArgs.Empty);
            Ui.Wait(300);
            // Both messages are expected, in this order: authorization first, then the unstable
            // volume.
            Assert.Equal(new[] { "授权失败!;)", "体积未稳定!" }, Ui.Messages.ToArray());
            Assert.Equal("---", Ui.Sizes(volume)[0]);
            Ui.Close(main);
        }

        [Fact]
        public void EmptySceneLeavesDashes()
        {
            FrmMain main = Ui.StartMain();
            FrmVolumeMeasure volume = Measure(main, "Doki", "600 400 300 0");
            Ui.Scene("");
            Ui.Barcode(main, "PKG2");
            // An empty scene shows two dashes, unlike the three shown before any measurement.
            Ui.Pump(() => Ui.Sizes(volume)[3] == "--", 2000);
            Assert.Equal(new[] { "--", "--", "--", "--" }, Ui.Sizes(volume));
            Ui.Close(main);
        }

        [Theory]
        [InlineData("Doki")]
        [InlineData("ShiYin")]
        public void DrawnRectangleCalibratesAndIsSaved(string device)
        {
            FrmMain main = Ui.StartMain();
            FrmVolumeMeasure volume = Ui.OpenVolume(main, device);
            // From (80, 60) to (400, 300) gives X 80, Y 60, W 320, H 240.
            Drag(volume, 80, 60, 400, 300);
            Ui.Call(volume, "tsbCalibration_Click", null, EventArgs.Empty);
            Ui.Pump(() => Ui.Saved("VolumePlaneX") == "80");
            Assert.Equal(new[] { "80", "60", "320", "240" }, new[] { "X", "Y", "W", "H" }.Select(k => Ui.Saved("VolumePlane" + k)));
            Assert.Equal(320, FrmMain.sysconfig.volumeConfig.PlaneW);

            // A rectangle with no size fails calibration and leaves the saved W at 320.
            Drag(volume, 100, 100, 100, 100);
            Ui.Call(volume, "tsbCalibration_Click", null, EventArgs.Empty);
            Assert.True(Ui.Pump(() => Ui.Messages[Ui.Messages.Count - 1] == "标定失败!"));
            Assert.Equal("320", Ui.Saved("VolumePlaneW"));
            Ui.Close(main);
        }

        [Fact]
        public void MainWindowDefaultCalibrationIsSaved()
        {
            FrmMain main = Ui.StartMain();
            Ui.OpenVolume(main, "ShiYin");
            // PlaneX is zeroed first, so reading 170 afterwards proves the default calibration
            // wrote it.
            FrmMain.sysconfig.volumeConfig.PlaneX = 0;
            Ui.Call(main, "msDefaultCalibration_Click", null, EventArgs.Empty);
            Assert.True(Ui.Pump(() => FrmMain.sysconfig.volumeConfig.PlaneX == 170 && !Ui.Get<bool>(Ui.Get<FrmVolumeMeasure>(main, "frmVolume"), "m_bSafePlane")));
            Assert.Empty(Ui.Messages);
            Ui.Close(main);
        }

        [Fact]
        public void OptionsAreSavedAndABadNumberIsRefused()
        {
            FrmMain main = Ui.StartMain();
            FrmVolumeOption option = new FrmVolumeOption();
            option.Show();
            Ui.Get<TextBox>(option, "txtVolumeRetry").Text = "7";
            Ui.Get<RadioButton>(option, "rbColor").Checked = true;
            Ui.Call(option, "btnVolumeOK_Click", null, EventArgs.Empty);
            Assert.Equal("保存成功!", Ui.Messages[0]);
            Assert.Equal(7, FrmMain.sysconfig.volumeConfig.VolumeRetry);
            Assert.Equal("7", Ui.Saved("VolumeRetry"));
            // Choosing rbColor is stored as VolumeColor 1.
            Assert.Equal("1", Ui.Saved("VolumeColor"));

            option = new FrmVolumeOption();
            option.Show();
            // "ten" is refused: the saved LeastHeight stays 10 and the window stays open until 12
            // is entered.
            Ui.Get<TextBox>(option, "txtLeastHeight").Text = "ten";
            Ui.Call(option, "btnVolumeOK_Click", null, EventArgs.Empty);
            Assert.Equal(2, Ui.Messages.Count);
            Assert.NotEqual("保存成功!", Ui.Messages[1]);
            Assert.Equal("10", Ui.Saved("LeastHeight"));
            Assert.True(option.Visible);    // stays open to correct the entry
            Ui.Get<TextBox>(option, "txtLeastHeight").Text = "12";
            Ui.Call(option, "btnVolumeOK_Click", null, EventArgs.Empty);
            Assert.Equal("12", Ui.Saved("LeastHeight"));
            Assert.False(option.Visible);
            Ui.Close(main);
        }

        [Theory]
        [InlineData("ShiYin", 1280, 960)]
        [InlineData("Doki", 640, 480)]
        public void ColourPictureWithWatermarkAndRecordRowAreSaved(string device, int width, int height)
        {
            FrmMain main = Ui.StartMain();
            string folder = Path.GetFullPath("volume-images") + Path.DirectorySeparatorChar;
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            FrmMain.sysconfig.pickupConfig.ImagePath = folder;
            FrmMain.sysconfig.pickupConfig.SaveImage = 1;
            FrmMain.sysconfig.pickupConfig.ImageWaterMark = 1;
            FrmMain.sysconfig.pickupConfig.ImageCategory = 1;
            // Depth off and colour on, so the saved picture is the colour one.
            FrmMain.sysconfig.volumeConfig.VolumeDepth = 0;
            FrmMain.sysconfig.volumeConfig.VolumeColor = 1;
            Ui.Scene("600 400 300 0");
            FrmVolumeMeasure volume = Ui.OpenVolume(main, device);
            Ui.Barcode(main, "SF1001");
            string day = folder + DateTime.Now.ToString("yyyy-MM-dd") + Path.DirectorySeparatorChar;
            Assert.True(Ui.Pump(() => File.Exists(day + "包裹记录.xlsx")));
            // The corner lines' average start X, used to place the box around the middle of the
            // view.
            Assert.InRange(Ui.Get<List<FrmVolumeMeasure.Line>>(volume, "lines").Average(l => l.StartPoint.X), 200, 280); // around the box, mid-view
            using (Bitmap picture = new Bitmap(day + "SF1001.jpg"))
            {
                Assert.Equal(new Size(width, height), picture.Size);
                Assert.True(picture.GetPixel(width / 2, height / 2).R > 150);          // the box, lighter than the floor
                // Searches the row 195 px above the bottom, at x 10 to 309, for a strongly red
                // pixel.
                Assert.Contains(Enumerable.Range(10, 300), x => picture.GetPixel(x, height - 195).R > 200 && picture.GetPixel(x, height - 195).G < 100); // red watermark
            }
            using (FileStream fs = File.OpenRead(day + "包裹记录.xlsx"))
            {
                var row = new XSSFWorkbook(fs).GetSheetAt(0).GetRow(0);
                Assert.Equal("SF1001", row.GetCell(0).StringCellValue);
                // Cell 2 holds the sizes as length*width*height.
                Assert.Equal("600*400*300", row.GetCell(2).StringCellValue);
            }
            Ui.Close(main);
        }

        [Theory]
        [InlineData(0, 90, "400")]   // turned across the view: the shorter side is shown first
        [InlineData(0, 0, "600")]
        [InlineData(1, 90, "600")]   // FixLenOutput 1 keeps the measured order
        public void LengthAndWidthOrderFollowsTheOrientationRule(int fixLenOutput, int angle, string shownLength)
        {
            FrmMain main = Ui.StartMain();
            FrmMain.sysconfig.volumeConfig.FixLenOutput = fixLenOutput;
            // The fourth scene value is the package's angle.
            FrmVolumeMeasure volume = Measure(main, "Doki", "600 400 300 " + angle);
            Assert.Equal(shownLength, Ui.Sizes(volume)[0]);
            Ui.Close(main);
        }

        [Fact]
        public void CalibrationFactorsScaleAndTruncateShiYinSizes()
        {
            FrmMain main = Ui.StartMain();
            FrmMain.sysconfig.volumeConfig.VolumeLengthCalibrationValue = 0.995f;
            FrmMain.sysconfig.volumeConfig.VolumeHeightCalibrationValue = 1.1f;
            FrmVolumeMeasure volume = Measure(main, "ShiYin", "402 300 200 0");
            // 402 * 0.995 = 399.99, truncated to 399; 200 * 1.1 = 220; the width stays 300; 399 *
            // 300 * 220 = 26334000.
            Assert.Equal(new[] { "399", "300", "220", "26334000" }, Ui.Sizes(volume));
            Ui.Close(main);
        }

        [Theory]
        [InlineData(1, "--")]      // no retry: the package placed after the first try is not measured
        [InlineData(40, "500")]    // the retries measure it once it is there
        public void ShiYinRetriesAnEmptyMeasurementVolumeRetryTimes(int retry, string shownLength)
        {
            FrmMain main = Ui.StartMain();
            FrmMain.sysconfig.volumeConfig.VolumeRetry = retry;
            // The scene starts empty; the package placed right after is seen only if the window
            // keeps retrying for the next 1.5 s.
            FrmVolumeMeasure volume = Measure(main, "ShiYin", "");
            Ui.Scene("500 300 200 0");
            Ui.Wait(1500);
            Assert.Equal(shownLength, Ui.Sizes(volume)[0]);
            Ui.Close(main);
        }
    }
}
