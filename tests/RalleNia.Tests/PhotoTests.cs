using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalleNia.Tests
{
    public class PhotoTests
    {
        /// <summary>
        /// The trailing separator lets paths be built by concatenation, as Folder + Day + file
        /// name.
        /// </summary>
        static readonly string Folder = Path.GetFullPath("photos") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Matches the yyyy-MM-dd subfolder the program creates when saving by date.
        /// </summary>
        static readonly string Day = DateTime.Now.ToString("yyyy-MM-dd") + Path.DirectorySeparatorChar;

        /// <summary>Opens the photo window on the stand-in webcam, which films a picture red above and blue below.</summary>
        static FrmTakePhoto OpenPhoto(FrmMain main)
        {
            using (Bitmap scene = new Bitmap(320, 240))
            using (Graphics g = Graphics.FromImage(scene))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 320, 120);
                g.FillRectangle(Brushes.Blue, 0, 120, 320, 120);
                scene.Save("webcam.png", ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("WEBCAM_IMAGE", Path.GetFullPath("webcam.png"));
            // Clearing the folder means existence checks, and the emptiness check in
            // NoPhotoWithoutTheSyncSetting, see only files from the current test.
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            main.msPhotoCamera.PerformClick();
            FrmTakePhoto photo = Ui.Get<FrmTakePhoto>(main, "frmPhoto");
            Ui.Wait(500);
            FrmMain.sysconfig.takephotoConfig.TakePhotoPath = Folder;
            return photo;
        }

        [Fact]
        public void BarcodeSavesTheWebcamPhotoInTheDateFolder()
        {
            FrmMain main = Ui.StartMain();
            FrmTakePhoto photo = OpenPhoto(main);
            Assert.Equal(new[] { "1280x720", "640x480" }, Ui.Get<ComboBox>(photo, "cmbVideoResolution").Items.Cast<string>());
            Ui.Get<CheckBox>(photo, "cbSavePhoto").Checked = true;
            Ui.Get<CheckBox>(photo, "cbSaveByDate").Checked = true;
            FrmMain.sysconfig.pickupConfig.ImageFormat = "PNG";
            Ui.Barcode(main, "SF2001");
            Assert.True(Ui.Pump(() => File.Exists(Folder + Day + "Photo_SF2001.png")));
            // The file can exist before it is fully written; the pause lets it finish before
            // Bitmap opens it.
            Ui.Wait(300);
            using (Bitmap saved = new Bitmap(Folder + Day + "Photo_SF2001.png"))
            {
                // The 320x240 frame is saved at 1280x720. y = 100 lies in the upper half (below
                // 360), so it is red, and y = 600 is blue, so the frame is neither flipped nor
                // cropped to one colour.
                Assert.Equal(new Size(1280, 720), saved.Size);
                Assert.Equal(Color.Red.ToArgb(), saved.GetPixel(640, 100).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), saved.GetPixel(640, 600).ToArgb());
            }
            Assert.Equal(new[] { "1", "1" }, new[] { Ui.Saved("TakePhotoSync"), Ui.Saved("TakePhotoByDate") });
            Ui.Close(main);
        }

        [Theory]
        [InlineData("BMP", 0, "Photo_SF2002.bmp")]
        [InlineData("JPG", 1, "{day}Photo_SF2002.jpg")]
        [InlineData("GIF", 0, "Photo_SF2002.jpg")]   // any other format falls back to JPEG
        public void PhotoFormatAndFolderFollowTheSettings(string format, int byDate, string file)
        {
            FrmMain main = Ui.StartMain();
            FrmTakePhoto photo = OpenPhoto(main);
            FrmMain.sysconfig.takephotoConfig.TakePhotoSync = 1;
            FrmMain.sysconfig.takephotoConfig.TakePhotoByDate = byDate;
            FrmMain.sysconfig.pickupConfig.ImageFormat = format;
            Ui.Barcode(main, "SF2002");
            // {day} becomes the date folder; without it the file sits directly in Folder.
            Assert.True(Ui.Pump(() => File.Exists(Folder + file.Replace("{day}", Day))));
            Ui.Close(main);
        }

        [Fact]
        public void PropertyPagesOpenTwice()
        {
            FrmMain main = Ui.StartMain();
            FrmTakePhoto photo = OpenPhoto(main);
            Button property = Ui.Get<Button>(photo, "btCameraProperty");
            // A second click checks that the property page can be opened again and that the device
            // stays set.
            property.PerformClick();
            property.PerformClick();
            Assert.NotNull(Ui.Get<object>(photo, "theDevice"));
            Ui.Close(main);
        }

        [Fact]
        public void NoPhotoWithoutTheSyncSetting()
        {
            FrmMain main = Ui.StartMain();
            FrmTakePhoto photo = OpenPhoto(main);
            Ui.Barcode(main, "SF2003");
            Ui.Wait(1000);
            // Passes when the folder was never created, or when it holds no file at any depth.
            Assert.False(Directory.Exists(Folder) && Directory.EnumerateFiles(Folder, "*", SearchOption.AllDirectories).Any());
            Ui.Close(main);
        }
    }
}
