/*
 * Main window: it loads the application settings into the static sysconfig, opens and closes the
 * volume-measurement and photo windows from its menu, and hands them barcodes, weights and trigger
 * signals. A barcode ended with Enter goes to each open window. The timer polls the scale and
 * passes a stable weight to the volume window, and the signal controller's X1 input can also start
 * a measurement. Triggers are given by setting the windows' syncMeasure and syncTakePhoto events
 * after storing the data they need. Whether a window is open is read from its menu item's Checked
 * state before frmVolume or frmPhoto is used.
 */
using System;
using System.Configuration;
using System.Media;
using System.Windows.Forms;

namespace RalleNia
{
    /// <summary>
    /// 主窗体：读取配置，打开体积测量和拍照窗体，把条码和重量交给它们
    /// </summary>
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Public and static, so the settings loaded at startup can be read without a reference to
        /// this form.
        /// </summary>
        public static clsApp.SystemConfiguration sysconfig;

        /// <summary>
        /// Built from the configured VoiceName file at load; it is public and never played in this
        /// class.
        /// </summary>
        public SoundPlayer sndPlayer;

        /// <summary>
        /// Each is replaced by a new window every time its menu item opens one, and is only used
        /// while that item is checked.
        /// </summary>
        private FrmVolumeMeasure frmVolume;
        private FrmTakePhoto frmPhoto;
        /// <summary>
        /// serPort and signalControl exist only when their feature is enabled in the settings,
        /// which is why closing checks them for null.
        /// </summary>
        private clsSerPort serPort;              // 电子秤
        private clsSignalControl signalControl;  // 信号灯控制器

        public FrmMain()
        {
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Its false result is not checked: loading goes on with whatever settings were parsed
            // before the failure.
            ReadSystemConfig();
            sndPlayer = new SoundPlayer(sysconfig.assistantCfg.VoiceName);

            // Only the exact value 1 enables a feature; any other number leaves it off, here and
            // for the signal controller.
            if (1 == sysconfig.weightParaCfg.WeightEnable)
            {
                serPort = new clsSerPort();
                tmWeight.Start();
            }

            if (1 == sysconfig.singalControlPortCfg.SingalControlEnable)
            {
                signalControl = new clsSignalControl();
                signalControl.SetHandleCommandCallBack(SignalControlCallBack);
            }
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so that no later tick reaches serPort after its port is
            // closed.
            tmWeight.Stop();
            // Checked means the window is open, so only open windows are closed.
            if (msVolumeCamera.Checked)
            {
                frmVolume.Close();
            }
            if (msPhotoCamera.Checked)
            {
                frmPhoto.Close();
            }
            if (serPort != null)
            {
                serPort.ClosePort();
            }
            if (signalControl != null)
            {
                signalControl.close();
            }
        }

        /// <summary>
        /// int.Parse throws if a key is missing or not a number; the message is shown and the
        /// remaining keys keep their defaults.
        /// </summary>
        private bool ReadSystemConfig()
        {
            try
            {
                sysconfig.cameraType = int.Parse(ConfigurationManager.AppSettings["cameraType"]);
                sysconfig.customCfg.CustomFlag = int.Parse(ConfigurationManager.AppSettings["CustomFlag"]);

                // AppSettings gives null for a missing key: string settings then quietly become
                // null, while int.Parse and float.Parse throw and end the reading.
                sysconfig.pickupConfig.VolumeDevice = ConfigurationManager.AppSettings["VolumeDevice"];
                sysconfig.pickupConfig.AutoSend = int.Parse(ConfigurationManager.AppSettings["AutoSend"]);
                sysconfig.pickupConfig.FocusPush = int.Parse(ConfigurationManager.AppSettings["FocusPush"]);
                sysconfig.pickupConfig.WindowTitle = ConfigurationManager.AppSettings["WindowTitle"];
                sysconfig.pickupConfig.SaveImage = int.Parse(ConfigurationManager.AppSettings["SaveImage"]);
                sysconfig.pickupConfig.ImagePath = ConfigurationManager.AppSettings["ImagePath"];
                sysconfig.pickupConfig.ImageCategory = int.Parse(ConfigurationManager.AppSettings["ImageCategory"]);
                sysconfig.pickupConfig.ImageWaterMark = int.Parse(ConfigurationManager.AppSettings["ImageWaterMark"]);
                sysconfig.pickupConfig.ImageFormat = ConfigurationManager.AppSettings["ImageFormat"];

                sysconfig.assistantCfg.CloseVoice = int.Parse(ConfigurationManager.AppSettings["CloseVoice"]);
                sysconfig.assistantCfg.VoiceName = ConfigurationManager.AppSettings["VoiceName"];
                sysconfig.assistantCfg.UartBindOutput = int.Parse(ConfigurationManager.AppSettings["UartBindOutput"]);
                sysconfig.assistantCfg.UartBindSprt = ConfigurationManager.AppSettings["UartBindSprt"];
                sysconfig.assistantCfg.AppOutput = int.Parse(ConfigurationManager.AppSettings["AppOutput"]);
                sysconfig.assistantCfg.AppName = ConfigurationManager.AppSettings["AppName"];
                sysconfig.assistantCfg.HandleBindOutput = int.Parse(ConfigurationManager.AppSettings["HandleBindOutput"]);
                sysconfig.assistantCfg.HandleBindSprt = ConfigurationManager.AppSettings["HandleBindSprt"];

                sysconfig.outputPortCfg.OutputSerialPortName = ConfigurationManager.AppSettings["OutputSerialPortName"];
                sysconfig.outputPortCfg.OutputSerialBaudRate = int.Parse(ConfigurationManager.AppSettings["OutputSerialBaudRate"]);

                sysconfig.dataBaseCfg.EnableDB = int.Parse(ConfigurationManager.AppSettings["EnableDB"]);
                sysconfig.dataBaseCfg.ServerIp = ConfigurationManager.AppSettings["ServerIp"];
                sysconfig.dataBaseCfg.DatabaseName = ConfigurationManager.AppSettings["DatabaseName"];
                sysconfig.dataBaseCfg.UserName = ConfigurationManager.AppSettings["UserName"];
                sysconfig.dataBaseCfg.Password = ConfigurationManager.AppSettings["Password"];
                sysconfig.dataBaseCfg.DeviceNumber = ConfigurationManager.AppSettings["DeviceNumber"];

                sysconfig.serialPortCfg.SerPortName = ConfigurationManager.AppSettings["SerPortName"];
                sysconfig.serialPortCfg.SerBaudRate = int.Parse(ConfigurationManager.AppSettings["SerBaudRate"]);
                sysconfig.serialPortCfg.SerDataBits = int.Parse(ConfigurationManager.AppSettings["SerDataBits"]);
                sysconfig.serialPortCfg.SerParity = int.Parse(ConfigurationManager.AppSettings["SerParity"]);
                sysconfig.serialPortCfg.SerStop = int.Parse(ConfigurationManager.AppSettings["SerStop"]);

                sysconfig.weightParaCfg.WeightEnable = int.Parse(ConfigurationManager.AppSettings["WeightEnable"]);
                sysconfig.weightParaCfg.IDentifier = ConfigurationManager.AppSettings["IDentifier"];
                sysconfig.weightParaCfg.WeightLen = int.Parse(ConfigurationManager.AppSettings["WeightLen"]);
                sysconfig.weightParaCfg.IsReversal = ConfigurationManager.AppSettings["IsReversal"];
                sysconfig.weightParaCfg.StableSampleCount = int.Parse(ConfigurationManager.AppSettings["StableSampleCount"]);
                // float.Parse follows the current culture, so a value such as 0.5 is read
                // according to the machine's decimal separator.
                sysconfig.weightParaCfg.StablePrecision = float.Parse(ConfigurationManager.AppSettings["StablePrecision"]);
                sysconfig.weightParaCfg.RealTimeWeight = int.Parse(ConfigurationManager.AppSettings["RealTimeWeight"]);
                sysconfig.weightParaCfg.WeightTrigger = int.Parse(ConfigurationManager.AppSettings["WeightTrigger"]);

                sysconfig.singalControlPortCfg.SingalControlEnable = int.Parse(ConfigurationManager.AppSettings["SingalControlEnable"]);
                sysconfig.singalControlPortCfg.SingalControlPortName = ConfigurationManager.AppSettings["SingalControlPortName"];
                sysconfig.singalControlPortCfg.SingalControlBaudRate = int.Parse(ConfigurationManager.AppSettings["SingalControlBaudRate"]);
                sysconfig.singalControlPortCfg.SingalControlDataBits = int.Parse(ConfigurationManager.AppSettings["SingalControlDataBits"]);
                sysconfig.singalControlPortCfg.SingalControlParity = int.Parse(ConfigurationManager.AppSettings["SingalControlParity"]);
                sysconfig.singalControlPortCfg.SingalControlStableTime = int.Parse(ConfigurationManager.AppSettings["SingalControlStableTime"]);

                // The config keys carry a Volume prefix that the field names drop, e.g.
                // VolumePlaneX sets PlaneX.
                sysconfig.volumeConfig.PlaneX = int.Parse(ConfigurationManager.AppSettings["VolumePlaneX"]);
                sysconfig.volumeConfig.PlaneY = int.Parse(ConfigurationManager.AppSettings["VolumePlaneY"]);
                sysconfig.volumeConfig.PlaneW = int.Parse(ConfigurationManager.AppSettings["VolumePlaneW"]);
                sysconfig.volumeConfig.PlaneH = int.Parse(ConfigurationManager.AppSettings["VolumePlaneH"]);
                sysconfig.volumeConfig.VolumeLengthCalibrationValue = float.Parse(ConfigurationManager.AppSettings["VolumeLengthCalibrationValue"]);
                sysconfig.volumeConfig.VolumeWidthCalibrationValue = float.Parse(ConfigurationManager.AppSettings["VolumeWidthCalibrationValue"]);
                sysconfig.volumeConfig.VolumeHeightCalibrationValue = float.Parse(ConfigurationManager.AppSettings["VolumeHeightCalibrationValue"]);
                sysconfig.volumeConfig.VolumeDepth = int.Parse(ConfigurationManager.AppSettings["VolumeDepth"]);
                sysconfig.volumeConfig.VolumeColor = int.Parse(ConfigurationManager.AppSettings["VolumeColor"]);
                sysconfig.volumeConfig.EnableColor = int.Parse(ConfigurationManager.AppSettings["EnableColor"]);
                sysconfig.volumeConfig.AlwaysBox = int.Parse(ConfigurationManager.AppSettings["AlwaysBox"]);
                sysconfig.volumeConfig.RedoUnblankIrReg = int.Parse(ConfigurationManager.AppSettings["RedoUnblankIrReg"]);
                sysconfig.volumeConfig.ThinThreshold = int.Parse(ConfigurationManager.AppSettings["ThinThreshold"]);
                sysconfig.volumeConfig.LeastHeight = int.Parse(ConfigurationManager.AppSettings["LeastHeight"]);
                sysconfig.volumeConfig.FixLenOutput = int.Parse(ConfigurationManager.AppSettings["FixLenOutput"]);
                sysconfig.volumeConfig.VolumeRetry = int.Parse(ConfigurationManager.AppSettings["VolumeRetry"]);
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }
            return true;
        }

        private void msVolumeCamera_Click(object sender, EventArgs e)
        {
            // The volume window unchecks the item when it closes.
            if (msVolumeCamera.Checked)
            {
                // Checked is not cleared here; this click only closes the window, and the next
                // click opens a new one.
                frmVolume.Close();
                return;
            }
            frmVolume = new FrmVolumeMeasure(this);
            // Checked is set before Show, so the item already counts as open while the window
            // starts up.
            msVolumeCamera.Checked = true;
            frmVolume.Show();
        }

        private void msPhotoCamera_Click(object sender, EventArgs e)
        {
            // Same toggle as the volume item: a checked item closes the window, an unchecked one
            // opens a new one.
            if (msPhotoCamera.Checked)
            {
                frmPhoto.Close();
                return;
            }
            frmPhoto = new FrmTakePhoto(this);
            msPhotoCamera.Checked = true;
            frmPhoto.Show();
        }

        private void msDefaultCalibration_Click(object sender, EventArgs e)
        {
            // Does nothing while the volume window is closed.
            if (msVolumeCamera.Checked)
            {
                frmVolume.doDefaultCalibration();
            }
        }

        /// <summary>
        /// 扫码枪输入条码后回车
        /// </summary>
        private void tbBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key but Enter only edits the text box.
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            if (msVolumeCamera.Checked)
            {
                // The barcode is stored and the old marker cleared before syncMeasure is set, so
                // whatever waits on the event finds the new barcode.
                frmVolume.strDecodeOut = tbBarcode.Text;
                frmVolume.clearObjectMarker();
                // With WeightTrigger 1 the stable weight triggers the measurement instead.
                if (0 == sysconfig.weightParaCfg.WeightTrigger)
                {
                    frmVolume.syncMeasure.Set();
                }
            }
            // Not an else: with both windows open, the same barcode names the photo and goes to
            // the measurement.
            if (msPhotoCamera.Checked)
            {
                frmPhoto.strPhotoName = tbBarcode.Text;
                // The photo name is set before the event for the same reason as the barcode above.
                frmPhoto.syncTakePhoto.Set();
            }
            // Selecting the text lets the next scan overwrite it instead of appending to it.
            tbBarcode.SelectAll();
        }

        private void tmWeight_Tick(object sender, EventArgs e)
        {
            float fWeight = 0;
            // Stopped while reading, so a message box from the scale does not let ticks pile up.
            tmWeight.Stop();
            try
            {
                // Passes true when RealTimeWeight is 1. The catch returns before tmWeight.Start at
                // the end, so an unopened port ends the polling.
                serPort.readRealWeight(1 == sysconfig.weightParaCfg.RealTimeWeight);
            }
            catch (InvalidOperationException)
            {
                return; // 串口没有打开
            }
            // readStableWeight returns true only when it has a stable weight, written into
            // fWeight; otherwise the label and the volume window keep their last values.
            if (serPort.readStableWeight(ref fWeight))
            {
                // The volume window gets the same text as the label, formatted with the current
                // culture, e.g. 1.25 or 1,25.
                lbWeight.Text = fWeight.ToString();
                if (msVolumeCamera.Checked)
                {
                    frmVolume.strWeightOut = lbWeight.Text;
                    if (1 == sysconfig.weightParaCfg.WeightTrigger)
                    {
                        frmVolume.syncMeasure.Set();
                    }
                }
            }
            // Restarted only after the work is done, so each tick comes at least 200 ms after the
            // previous one has finished.
            tmWeight.Start();
        }

        /// <summary>
        /// 光电开关输入：X1 触发测量
        /// </summary>
        private void SignalControlCallBack(byte input)
        {
            // The X1 bit is tested alone, so other inputs set at the same time do not matter;
            // nothing happens while the volume window is closed.
            if ((input & (byte)SC_INPUT_PINNUM.X1) != 0 && msVolumeCamera.Checked)
            {
                frmVolume.syncMeasure.Set();
            }
        }
    }
}
