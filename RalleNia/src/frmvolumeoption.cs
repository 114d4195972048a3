/*
 * Volume-measurement settings dialog backed by the shared object FrmMain.sysconfig.volumeConfig.
 * On load, ShowVolumeConfig copies that object's numbers into text boxes and turns its 1/0 flags
 * into check box and radio button states. The save button calls SaveVolumeConfig, which parses
 * every control back into the same object, writes the values into the exe's appSettings, saves the
 * file and refreshes the cached section. Both methods show any exception in a message box and
 * return false. The form closes only when saving returns true.
 */
using System;
using System.Windows.Forms;
using System.Configuration;

namespace RalleNia
{
    public partial class FrmVolumeOption : Form
    {
        public FrmVolumeOption()
        {
            InitializeComponent();
        }

        IntPtr LastWindow = IntPtr.Zero;
        private void FrmVolumeOption_Load(object sender, EventArgs e)
        {
            ShowVolumeConfig();
        }

        /// <summary>
        /// Numbers are displayed with ToString. Any exception is shown and turned into false, for
        /// example a NullReferenceException if sysconfig or volumeConfig is null.
        /// </summary>
        public bool ShowVolumeConfig()
        {
            try
            {
                this.txtVolumePlaneX.Text = FrmMain.sysconfig.volumeConfig.PlaneX.ToString();
                this.txtVolumePlaneY.Text = FrmMain.sysconfig.volumeConfig.PlaneY.ToString();
                this.txtVolumePlaneW.Text = FrmMain.sysconfig.volumeConfig.PlaneW.ToString();
                this.txtVolumePlaneH.Text = FrmMain.sysconfig.volumeConfig.PlaneH.ToString();

                this.txtLengthCalibrationValue.Text = FrmMain.sysconfig.volumeConfig.VolumeLengthCalibrationValue.ToString();
                this.txtWidthCalibrationValue.Text = FrmMain.sysconfig.volumeConfig.VolumeWidthCalibrationValue.ToString();
                this.txtHeightCalibrationValue.Text = FrmMain.sysconfig.volumeConfig.VolumeHeightCalibrationValue.ToString();

                this.txtThinThreshold.Text = FrmMain.sysconfig.volumeConfig.ThinThreshold.ToString();
                this.txtLeastHeight.Text = FrmMain.sysconfig.volumeConfig.LeastHeight.ToString();

                this.txtVolumeRetry.Text = FrmMain.sysconfig.volumeConfig.VolumeRetry.ToString();
                
                // A control is only ever checked here, and only when the flag is exactly 1. With 0
                // or any other value it keeps its current state, which on first load is the
                // designer's unchecked default.
                if (1 == FrmMain.sysconfig.volumeConfig.EnableColor)
                {
                    this.cbEnableColor.Checked = true;
                }

                if (1 == FrmMain.sysconfig.volumeConfig.AlwaysBox)
                {
                    this.cbAlwaysBox.Checked = true;
                }

                if (1 == FrmMain.sysconfig.volumeConfig.RedoUnblankIrReg)
                {
                    this.cbRedoUnblank.Checked = true;
                }

                // rbDepth and rbColor share gpPreview, so checking one clears the other. If both
                // flags are 1, rbColor ends up checked because it is set last. If neither is 1,
                // both stay unchecked.
                if (1 == FrmMain.sysconfig.volumeConfig.VolumeDepth)
                {
                    this.rbDepth.Checked = true;
                }

                if (1 == FrmMain.sysconfig.volumeConfig.VolumeColor)
                {
                    this.rbColor.Checked = true;
                }

                // Both buttons of the pair are set explicitly, so exactly one output mode is
                // checked. A value of 1 selects fixed length; 0 or anything else selects fixed
                // orientation.
                if (1 == FrmMain.sysconfig.volumeConfig.FixLenOutput)
                {
                    this.rbFixLengthOutput.Checked = true;
                    this.rbFixOrientOutput.Checked = false;
                }
                else
                {
                    this.rbFixLengthOutput.Checked = false;
                    this.rbFixOrientOutput.Checked = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                MsgBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
                return false;
            }            
        }

        private void btnVolumeOK_Click(object sender, EventArgs e)
        {
            // The form stays open after an error message, so the entry can be corrected.
            if (SaveVolumeConfig())
            {
                this.Close();
            }
        }

        /// <summary>
        /// The configuration file is opened before the try, so an exception from
        /// OpenExeConfiguration reaches the click handler instead of this method's message box.
        /// </summary>
        private bool SaveVolumeConfig()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            try
            {
                // Fields are parsed and stored in memory one by one. If int.Parse meets empty
                // text, non-numeric text or a value outside Int32 range, it throws and the later
                // fields are skipped. Fields already stored keep their new values in memory, but
                // the file is not saved. float.Parse follows the current culture's decimal
                // separator.
                FrmMain.sysconfig.volumeConfig.PlaneX = int.Parse(this.txtVolumePlaneX.Text);
                FrmMain.sysconfig.volumeConfig.PlaneY = int.Parse(this.txtVolumePlaneY.Text);
                FrmMain.sysconfig.volumeConfig.PlaneW = int.Parse(this.txtVolumePlaneW.Text);
                FrmMain.sysconfig.volumeConfig.PlaneH = int.Parse(this.txtVolumePlaneH.Text);

                FrmMain.sysconfig.volumeConfig.VolumeLengthCalibrationValue = float.Parse(this.txtLengthCalibrationValue.Text);
                FrmMain.sysconfig.volumeConfig.VolumeWidthCalibrationValue = float.Parse(this.txtWidthCalibrationValue.Text);
                FrmMain.sysconfig.volumeConfig.VolumeHeightCalibrationValue = float.Parse(this.txtHeightCalibrationValue.Text);

                FrmMain.sysconfig.volumeConfig.ThinThreshold = int.Parse(this.txtThinThreshold.Text);
                FrmMain.sysconfig.volumeConfig.LeastHeight = int.Parse(this.txtLeastHeight.Text);

                FrmMain.sysconfig.volumeConfig.VolumeRetry = int.Parse(this.txtVolumeRetry.Text);


                if (this.cbEnableColor.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.EnableColor = 1;
                }
                else
                {
                    FrmMain.sysconfig.volumeConfig.EnableColor = 0;
                }

                // The two preview buttons are stored independently, so if neither is checked both
                // VolumeDepth and VolumeColor become 0.
                if (this.rbDepth.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.VolumeDepth = 1;
                }
                else
                {
                    FrmMain.sysconfig.volumeConfig.VolumeDepth = 0;
                }

                if (this.rbColor.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.VolumeColor = 1;
                }
                else
                {
                    FrmMain.sysconfig.volumeConfig.VolumeColor = 0;
                }

                if (this.cbAlwaysBox.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.AlwaysBox = 1;
                }
                else
                {
                    FrmMain.sysconfig.volumeConfig.AlwaysBox = 0;
                }

                if (this.cbRedoUnblank.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.RedoUnblankIrReg = 1;
                }
                else
                {
                    FrmMain.sysconfig.volumeConfig.RedoUnblankIrReg = 0;
                }


                // If neither radio button is checked, FixLenOutput keeps its previous value. After
                // ShowVolumeConfig has run, one of them is always checked.
                if (this.rbFixLengthOutput.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.FixLenOutput = 1;
                }

                if (this.rbFixOrientOutput.Checked)
                {
                    FrmMain.sysconfig.volumeConfig.FixLenOutput = 0;
                }


                // Numeric settings are written from the raw text, not the parsed value. For
                // example, " 12" parses to 12 but is saved with its spaces. A key missing from
                // appSettings makes the indexer return null, and reading .Value then throws, which
                // is caught below after memory has already been updated.
                config.AppSettings.Settings["VolumePlaneX"].Value = this.txtVolumePlaneX.Text;
                config.AppSettings.Settings["VolumePlaneY"].Value = this.txtVolumePlaneY.Text;
                config.AppSettings.Settings["VolumePlaneW"].Value = this.txtVolumePlaneW.Text;
                config.AppSettings.Settings["VolumePlaneH"].Value = this.txtVolumePlaneH.Text;

                config.AppSettings.Settings["VolumeLengthCalibrationValue"].Value = this.txtLengthCalibrationValue.Text;
                config.AppSettings.Settings["VolumeWidthCalibrationValue"].Value = this.txtWidthCalibrationValue.Text;
                config.AppSettings.Settings["VolumeHeightCalibrationValue"].Value = this.txtHeightCalibrationValue.Text;

                // Flags are written from the in-memory integers, so the file holds "1" or "0".
                config.AppSettings.Settings["EnableColor"].Value = FrmMain.sysconfig.volumeConfig.EnableColor.ToString();

                config.AppSettings.Settings["ThinThreshold"].Value = this.txtThinThreshold.Text;
                config.AppSettings.Settings["LeastHeight"].Value = this.txtLeastHeight.Text;

                config.AppSettings.Settings["VolumeRetry"].Value = this.txtVolumeRetry.Text;
                config.AppSettings.Settings["VolumeDepth"].Value = FrmMain.sysconfig.volumeConfig.VolumeDepth.ToString();
                config.AppSettings.Settings["VolumeColor"].Value = FrmMain.sysconfig.volumeConfig.VolumeColor.ToString();
                
                config.AppSettings.Settings["AlwaysBox"].Value = FrmMain.sysconfig.volumeConfig.AlwaysBox.ToString();
                config.AppSettings.Settings["RedoUnblankIrReg"].Value = FrmMain.sysconfig.volumeConfig.RedoUnblankIrReg.ToString();

                config.AppSettings.Settings["FixLenOutput"].Value = FrmMain.sysconfig.volumeConfig.FixLenOutput.ToString();

                // Modified mode writes only changed entries. RefreshSection makes later
                // ConfigurationManager.AppSettings reads load the saved values instead of the
                // cached ones.
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch(Exception ex)
            {
                MsgBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
                return false;
            }

            // This success message is reached only when every parse, setting write and save above
            // has finished without an exception.
            MsgBox.Show(Properties.Resources.SAVE_OK, Properties.Resources.POPUP_HINT);

            return true;
        }
    }
}
