/*
 * Starts the main window on the default config, checks that Doki is the configured volume device,
 * and opens and closes both camera windows from their menu items. The check marks must follow each
 * toggle, and no message box may appear in between.
 */
using Xunit;

namespace RalleNia.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramStartsAndOpensBothWindows()
        {
            FrmMain main = Ui.StartMain();
            Assert.Equal("Doki", FrmMain.sysconfig.pickupConfig.VolumeDevice);
            main.msVolumeCamera.PerformClick();
            main.msPhotoCamera.PerformClick();
            Assert.True(main.msVolumeCamera.Checked && main.msPhotoCamera.Checked);
            Ui.Wait(1000);
            Assert.Empty(Ui.Messages);
            main.msVolumeCamera.PerformClick();
            main.msPhotoCamera.PerformClick();
            Assert.False(main.msVolumeCamera.Checked || main.msPhotoCamera.Checked);
            Ui.Close(main);
        }
    }
}
