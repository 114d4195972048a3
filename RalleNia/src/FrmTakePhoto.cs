/*
 * Shows a live preview from a video capture device in a tool window placed beside the main form,
 * and saves a still whenever another part of the program sets syncTakePhoto. On load the form
 * reads its save settings from appSettings and takes the first video input device whose name
 * matches. It lists that device's resolutions, opens a Capture at the selected size and starts a
 * worker thread. The worker keeps copying frames into rgbPhoto and showing them, and hands each
 * save request to savePhotoImage on the UI thread through Invoke. Changing the resolution or
 * closing the form stops the worker before the device is released; the checkbox and folder choices
 * are written back to the exe configuration file as soon as they change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;

using Microsoft.Win32; //注册表操作所用的命名空间

using DirectShowLib;
using DirectShowLib.SDK;
using System.Management;

namespace RalleNia
{
    public class FrmTakePhoto : Form
    {
        /// <summary>
        /// Main form: this window docks to its right edge, clears its camera menu check on close
        /// and plays the shutter sound through its player.
        /// </summary>
        private FrmMain _form;

        /// <summary>
        /// Filter bound only for the property dialog, apart from the Capture object; it is released
        /// and bound again on each click of the property button.
        /// </summary>
        private IBaseFilter theDevice;
        /// <summary>
        /// Device path of the chosen camera. It stays null until initVideoList finds a match, and
        /// checkVideoConnection compares against it to tell whether the camera is still attached.
        /// </summary>
        private string devVideoPath;
        /// <summary>
        /// Capture and save size. It is set only by parsing the resolution combo text and stays
        /// zero until an item is selected.
        /// </summary>
        private int videoWidth;
        private int videoHeight;
        private int videoFrameRate;

        /// <summary>
        /// Written by the worker thread and read by savePhotoImage on the UI thread; the worker
        /// waits inside Invoke until the save returns, so the frame is not replaced during a save.
        /// </summary>
        private Bitmap rgbPhoto;
        private Capture videoCam;

        /// <summary>
        /// Save request flag. The worker polls it for up to 50 ms each pass and resets it before
        /// saving, so several Set calls made between two polls produce one photo.
        /// </summary>
        public ManualResetEvent syncTakePhoto = new ManualResetEvent(false);

        private Thread photoThread;
        /// <summary>
        /// Loop flag for the worker; set before the thread starts and cleared on teardown.
        /// </summary>
        private bool threadRun;

        /// <summary>
        /// File name suffix set by callers: "A1" with path P gives P + "Photo_A1" plus the format
        /// extension. When it is null or empty nothing is saved.
        /// </summary>
        public string strPhotoName;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbDeviceList;
        private System.Windows.Forms.Button btCameraProperty;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbVideoResolution;
        private System.Windows.Forms.Button btSelectFolder;
        private System.Windows.Forms.TextBox tbPhotoPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbSaveByDate;
        private System.Windows.Forms.CheckBox cbSavePhoto;
        private System.Windows.Forms.PictureBox picTakePhoto;

        /// <summary>
        /// Opens the modal OLE property sheet for the given objects; DisplayPropertyPage passes one
        /// filter with the page CLSIDs that filter reports.
        /// </summary>
        [DllImport("oleaut32.dll", EntryPoint = "OleCreatePropertyFrame", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y,
            [MarshalAs(UnmanagedType.LPWStr)] string lpszCaption, int cObjects,
            [MarshalAs(UnmanagedType.Interface)] ref object ppUnk,
            int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);

        /// <summary>
        /// No device work happens here; the camera is opened in the Load handler.
        /// </summary>
        public FrmTakePhoto(FrmMain form)
        {
            InitializeComponent();
            _form = form;
        }
        /// <summary>
        /// The worker is stopped before the device is released because it reads frames from
        /// videoCam on every pass.
        /// </summary>
        private void FrmTakePhoto_FormClosed(object sender, FormClosedEventArgs e)
        {
            _form.msPhotoCamera.Checked = false;

            takePhotoThreadFinalize();
            videoCamFinalize();
        }

        private void FrmTakePhoto_Load(object sender, EventArgs e)
        {
            this.Owner = _form;
            this.StartPosition = FormStartPosition.Manual;
            // Top-left corner goes to the owner's right edge at the owner's top, so the two
            // windows sit side by side.
            this.Location = new Point(this.Owner.Location.X + Owner.Width, this.Owner.Location.Y);

            // The worker assigns picTakePhoto.Image directly, without Invoke; this global switch
            // stops WinForms from throwing for such cross-thread calls.
            Control.CheckForIllegalCrossThreadCalls = false;

            // Config is read before the device list so the save options are in place before the
            // worker can request a save.
            ReadTakePhotoConfig();
            initVideoList();

            // Clears any Set made before the form loaded, so a stale request does not save the
            // first frame.
            syncTakePhoto.Reset();
        }

        /// <summary>
        /// Adds the device to a temporary graph and walks the media types of its capture pin. The
        /// list is cleared whenever a format deeper than any earlier one appears, and a size
        /// already listed is not added again. For 640x480@16, 1280x720@24, 320x240@16 it returns
        /// [1280x720, 320x240]. Any exception shows a message box and yields an empty list.
        /// </summary>
        List<String> GetAllAvailableResolution(DsDevice vidDev)
        {
            try
            {
                int hr = 0, bitCount = 0;

                IBaseFilter tmp = null;
                IFilterGraph2 m_FilterGraph = new FilterGraph() as IFilterGraph2;

                hr = m_FilterGraph.AddSourceFilterForMoniker(vidDev.Mon, null, vidDev.Name, out tmp);
                IPin pRaw = DsFindPin.ByCategory(tmp, PinCategory.Capture, 0); //Capture pin

                List<string> availableResolutions = new List<string>();


                VideoInfoHeader v = new VideoInfoHeader();
                IEnumMediaTypes mediaTypeEnum;


                pRaw.EnumMediaTypes(out mediaTypeEnum);
                AMMediaType[] mediaTypes = new AMMediaType[1];

                IntPtr fetched = IntPtr.Zero;
                // fetched is passed as a null pointer, so the count is not read; the loop below
                // relies on Next leaving slot 0 null once the formats run out.
                mediaTypeEnum.Next(1, mediaTypes, fetched); //Get first format.

                while (mediaTypes[0] != null) //Loop through all formats
                {
                    // Each format block is read as a VideoInfoHeader, and size and bit depth come
                    // from its BmiHeader.
                    Marshal.PtrToStructure(mediaTypes[0].formatPtr, v);
                    // Entries whose header size or bit depth is zero are skipped and cannot reset
                    // the list.
                    if (v.BmiHeader.Size != 0 && v.BmiHeader.BitCount != 0)
                    {
                        if (v.BmiHeader.BitCount > bitCount)
                        {
                            availableResolutions.Clear();
                            bitCount = v.BmiHeader.BitCount;
                        }

                        if (!availableResolutions.Contains(v.BmiHeader.Width + "x" + v.BmiHeader.Height))
                        {
                            availableResolutions.Add(v.BmiHeader.Width + "x" + v.BmiHeader.Height);
                        }

                    }
                    mediaTypeEnum.Next(1, mediaTypes, fetched); //Get next format.
                }

                return availableResolutions;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return new List<string>();
            }
        }

        void initTakePhotoThread()
        {
            photoThread = new Thread(takePhotoThread);
            threadRun = true;
            photoThread.Start();
        }
        /// <summary>
        /// Builds a Capture at the current videoWidth and videoHeight. If Start throws, a message
        /// box is shown and false is returned, and callers then do not start the worker.
        /// </summary>
        bool initVideoCam(string strVideoPath)
        {
            // A frame rate of 0 is passed to Capture.
            videoFrameRate = 0;
            videoCam = new Capture(strVideoPath, videoFrameRate, videoWidth, videoHeight);

            try
            {
                videoCam.Start();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the flag, then aborts. Setting the field to null makes a second call do nothing,
        /// so closing after a resolution change is harmless.
        /// </summary>
        void takePhotoThreadFinalize()
        {
            if (photoThread != null)
            {
                threadRun = false;
                photoThread.Abort();
                photoThread = null;
            }
        }

        /// <summary>
        /// videoCam is disposed only while the camera is still listed by the system; otherwise the
        /// field is left as it is.
        /// </summary>
        void videoCamFinalize()
        {
            if ((videoCam != null) && checkVideoConnection())
            {
                videoCam.Dispose();
                videoCam = null;
            }
        }

        /// <summary>
        /// Enumerates the video input devices on every call and reports whether any has a device
        /// path equal to devVideoPath.
        /// </summary>
        private bool checkVideoConnection()
        {
            bool bOK = false;
            DsDevice[] _SystemCameras = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            foreach (DsDevice dev in _SystemCameras)
            {
                if (dev.DevicePath == devVideoPath)
                {
                    bOK = true;
                }
            }
            return bOK;
        }


        /// <summary>
        /// Takes the first device whose name contains either substring and shows a fixed label for
        /// it in the device combo. Setting the resolution index fires
        /// cmbVideoResolution_SelectedIndexChanged, which parses the size but skips opening because
        /// devVideoPath is not yet set. This method then opens the camera itself. The combo is
        /// Sorted, so index 0 is the first string alphabetically: "1280x720" comes before
        /// "640x480".
        /// </summary>
        private void initVideoList()
        {
            DsDevice[] _SystemCameras = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            for (int i = 0; i < _SystemCameras.Length; i++)
            {
                if (_SystemCameras[i].Name.IndexOf("Webcam C170") != -1 || _SystemCameras[i].Name.IndexOf("Webcam C270") != -1)
                {
                    cmbDeviceList.Items.Add("Contoso Video Device");

                    List<string> availableResolutions = GetAllAvailableResolution(_SystemCameras[i]);
                    foreach (string availableResolution in availableResolutions)
                    {
                        cmbVideoResolution.Items.Add(availableResolution);
                    }
                    if (cmbVideoResolution.Items.Count > 0)
                    {
                        cmbVideoResolution.SelectedIndex = 0;
                    }

                    devVideoPath = _SystemCameras[i].DevicePath;
                    // Only one item is ever added, so index 0 is the matched device.
                    cmbDeviceList.SelectedIndex = 0;

                    if (initVideoCam(devVideoPath))
                    {
                        initTakePhotoThread();
                    }

                    return;//Only one video is valid 
                }
            }
        }

        /// <summary>
        /// Lets the worker marshal savePhotoImage onto the UI thread with Control.Invoke.
        /// </summary>
        private delegate void InvokeDelegate();//Delegate
        /// <summary>
        /// Each pass checks the device, grabs a frame, copies it into a 24-bit bitmap, flips it,
        /// shows it, waits up to 50 ms for a save request, frees the native buffer and then sleeps
        /// 50 ms. So one pass takes at least about 50 ms plus capture time, and up to about 100 ms
        /// when no save is requested.
        /// </summary>
        private void takePhotoThread() 
        {
            while (threadRun)
            {
                // When the camera disappears the thread ends but threadRun stays true, so a later
                // resolution change still runs the teardown.
                if (!checkVideoConnection()) return;

                IntPtr pBits = videoCam.GetBitMap();
                // The pixels are copied out of pBits, which is freed at the end of this pass while
                // the picture box still shows rgbPhoto. Both use the same 4-byte row padding.
                byte[] frame = new byte[videoCam.Stride * videoCam.Height];
                Marshal.Copy(pBits, frame, 0, frame.Length);
                rgbPhoto = new Bitmap(videoCam.Width, videoCam.Height, PixelFormat.Format24bppRgb);
                // Rows of a locked 24bpp bitmap are width×3 bytes rounded up to a multiple of 4:
                // 640 px gives 1920 bytes and 642 px gives 1928.
                BitmapData bmpData = rgbPhoto.LockBits(new Rectangle(0, 0, videoCam.Width, videoCam.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                Marshal.Copy(frame, 0, bmpData.Scan0, frame.Length);
                rgbPhoto.UnlockBits(bmpData);
                // Rotate180FlipX is the same as a vertical flip, so this reverses the row order of
                // the copied buffer.
                rgbPhoto.RotateFlip(RotateFlipType.Rotate180FlipX);
                
                try
                {               
                    // Any exception from the cross-thread assignment is ignored so the preview
                    // loop keeps running.
                    picTakePhoto.Image = rgbPhoto;
                }
                catch(Exception)
                {

                }

                // Invoke blocks this thread until savePhotoImage returns, so rgbPhoto and pBits
                // stay unchanged during the save.
                if (syncTakePhoto.WaitOne(50))
                {
                    syncTakePhoto.Reset();
                    
                    //Waiting for thread switching
                    this.Invoke(new InvokeDelegate(savePhotoImage));

                }

                // GetBitMap's buffer is released on every pass, after any save, because the save
                // reads rgbPhoto and not pBits.
                Marshal.FreeCoTaskMem(pBits);

                GC.Collect();
                Thread.Sleep(50);
            }
        }


        /// <summary>
        /// Runs on the UI thread through Invoke. It returns without writing when saving is off or
        /// no name is set. Otherwise it builds the folder, optionally plays the sound, copies the
        /// top-left videoWidth×videoHeight area of rgbPhoto and writes it in the configured format.
        /// Any failure is shown in a message box.
        /// </summary>
        private void savePhotoImage()
        {
            string strFileName = "";
            string strFilePath = "";
            
            // The setting is stored as an int; Convert.ToBoolean treats any nonzero value as on.
            if (!Convert.ToBoolean(FrmMain.sysconfig.takephotoConfig.TakePhotoSync))
            {
                return;
            }

            if (string.IsNullOrEmpty(strPhotoName))
            {
                return;
            }

            if (Convert.ToBoolean(FrmMain.sysconfig.takephotoConfig.TakePhotoByDate))
            {
                // With the date option on, the folder is TakePhotoPath followed by a "yyyy-MM-dd"
                // subfolder and a separator. TakePhotoPath must already end with a separator,
                // which btSelectFolder_Click ensures.
                strFilePath = FrmMain.sysconfig.takephotoConfig.TakePhotoPath + DateTime.Now.ToString("yyyy-MM-dd") + Path.DirectorySeparatorChar;
            }
            else
            {
                strFilePath = FrmMain.sysconfig.takephotoConfig.TakePhotoPath;
            }

            if (FrmMain.sysconfig.assistantCfg.CloseVoice == 0)
            {
                // PlaySync blocks the UI thread, and through Invoke the worker as well, until the
                // sound ends.
                _form.sndPlayer.PlaySync();
            }

            try
            {
                //Create directory
                if (!Directory.Exists(strFilePath))
                {
                    DirectoryInfo direct = new DirectoryInfo(strFilePath);
                    direct.Create();
                }

                //Take photo and save
                strFileName = strFilePath + "Photo_" + strPhotoName;

                // Draws at pixel scale into a new bitmap of the selected size, so the saved image
                // matches that size whatever rgbPhoto holds.
                Bitmap tgtRgbPhoto = new Bitmap(videoWidth, videoHeight);
                Graphics gfxScreenshot = Graphics.FromImage(tgtRgbPhoto);
                Rectangle srcRect = new Rectangle(0, 0, videoWidth, videoHeight);
                Rectangle tgtRect = new Rectangle(0, 0, videoWidth, videoHeight);
                gfxScreenshot.DrawImage(rgbPhoto, tgtRect, srcRect, GraphicsUnit.Pixel);

                //Check image format
                ImageFormat imgfmt = ImageFormat.Jpeg;
                string strImageExt = ".jpg";
                // Any value other than JPG, PNG or BMP falls back to JPEG with ".jpg".
                switch (FrmMain.sysconfig.pickupConfig.ImageFormat)
                {
                    case "JPG":
                        imgfmt = ImageFormat.Jpeg;
                        strImageExt = ".jpg";
                        break;
                    case "PNG":
                        imgfmt = ImageFormat.Png;
                        strImageExt = ".png";
                        break;
                    case "BMP":
                        imgfmt = ImageFormat.Bmp;
                        strImageExt = ".bmp";
                        break;
                    default:
                        imgfmt = ImageFormat.Jpeg;
                        strImageExt = ".jpg";
                        break;
                }
                
                tgtRgbPhoto.Save(strFileName + strImageExt, imgfmt); //Use default parameters.
                gfxScreenshot.Dispose();
                // These disposals are skipped when Save or an earlier step throws.
                tgtRgbPhoto.Dispose();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// int.Parse throws on a missing or non-numeric key; the catch then shows a message and
        /// returns false. Setting a checkbox to true raises its CheckedChanged handler, which
        /// writes the same value back to the file. A value of 0 leaves the boxes at their unchecked
        /// default.
        /// </summary>
        private bool ReadTakePhotoConfig()
        {
            try
            {
                FrmMain.sysconfig.takephotoConfig.TakePhotoSync = int.Parse(ConfigurationManager.AppSettings["TakePhotoSync"]);
                FrmMain.sysconfig.takephotoConfig.TakePhotoByDate = int.Parse(ConfigurationManager.AppSettings["TakePhotoByDate"]);
                FrmMain.sysconfig.takephotoConfig.TakePhotoPath = ConfigurationManager.AppSettings["TakePhotoPath"];
                FrmMain.sysconfig.takephotoConfig.TakePhotoVideo = ConfigurationManager.AppSettings["TakePhotoVideo"];

                if (FrmMain.sysconfig.takephotoConfig.TakePhotoSync == 1)
                {
                    cbSavePhoto.Checked = true;
                }

                if (FrmMain.sysconfig.takephotoConfig.TakePhotoByDate == 1)
                {
                    cbSaveByDate.Checked = true;
                }

                tbPhotoPath.Text = FrmMain.sysconfig.takephotoConfig.TakePhotoPath;
                
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors the box into sysconfig and the exe config file. A missing key makes
        /// Settings[...] null, and the resulting exception is shown while the file is left unsaved.
        /// </summary>
        private void cbSaveByDate_CheckedChanged(object sender, EventArgs e)
        {
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            try
            {
                if (cbSaveByDate.Checked)
                {
                    FrmMain.sysconfig.takephotoConfig.TakePhotoByDate = 1;
                }
                else
                {
                    FrmMain.sysconfig.takephotoConfig.TakePhotoByDate = 0;
                }
                cfa.AppSettings.Settings["TakePhotoByDate"].Value = FrmMain.sysconfig.takephotoConfig.TakePhotoByDate.ToString();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return;
            }
            //modified and saved the file.
            cfa.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, later reads of ConfigurationManager.AppSettings would still
            // see the cached value.
            ConfigurationManager.RefreshSection("appSettings");//re-load the appsettings mode of the management of the configuration
        }

        /// <summary>
        /// Same pattern as cbSaveByDate_CheckedChanged, for the key that turns saving on or off.
        /// </summary>
        private void cbSavePhoto_CheckedChanged(object sender, EventArgs e)
        {
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            try
            {
                if (cbSavePhoto.Checked)
                {
                    FrmMain.sysconfig.takephotoConfig.TakePhotoSync = 1;
                }
                else
                {
                    FrmMain.sysconfig.takephotoConfig.TakePhotoSync = 0;
                }

                cfa.AppSettings.Settings["TakePhotoSync"].Value = FrmMain.sysconfig.takephotoConfig.TakePhotoSync.ToString();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return;
            }
            //modified and saved the file.
            cfa.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");//re-load the appsettings mode of the management of the configuration
        }

        /// <summary>
        /// Writes TakePhotoPath with the same open, set, save and refresh sequence as the checkbox
        /// handlers.
        /// </summary>
        private void saveTakePhotoPath()
        {
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            try
            {
                cfa.AppSettings.Settings["TakePhotoPath"].Value = FrmMain.sysconfig.takephotoConfig.TakePhotoPath.ToString();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return;
            }
            //modified and saved the file.
            cfa.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");//re-load the appsettings mode of the management of the configuration
        }

        private void btSelectFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择保存路径";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string strFolder = dialog.SelectedPath; //get the selected file folder.
                // A trailing separator is added because savePhotoImage joins folder and file name
                // by plain concatenation: "C:\pics" becomes "C:\pics\".
                if (strFolder[strFolder.Length - 1] != Path.DirectorySeparatorChar)
                {
                    strFolder += Path.DirectorySeparatorChar;
                }

                tbPhotoPath.Text = strFolder;
                FrmMain.sysconfig.takephotoConfig.TakePhotoPath = tbPhotoPath.Text;

                saveTakePhotoPath();
            }
        }
        /// <summary>
        /// Releases any earlier filter, finds the current device by path and binds a new filter by
        /// its friendly name. When two devices share a name, CreateFilter binds the first one
        /// listed.
        /// </summary>
        private void btCameraProperty_Click(object sender, EventArgs e)
        {
            if (theDevice != null)
            {
                Marshal.ReleaseComObject(theDevice);
                theDevice = null;
            }

            DsDevice[] _SystemCameras = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            for (int i = 0; i < _SystemCameras.Length; i++)
            {
                if (_SystemCameras[i].DevicePath == devVideoPath)
                {
                    theDevice = CreateFilter(FilterCategory.VideoInputDevice, _SystemCameras[i].Name);
                    DisplayPropertyPage(theDevice);
                }
            }

        }

        /// <summary>
        /// Uses ISpecifyPropertyPages when the filter has it, otherwise the VfW config dialog, and
        /// otherwise does nothing. Failing HRESULTs throw from DsError, and the click handler does
        /// not catch them.
        /// </summary>
        private void DisplayPropertyPage( IBaseFilter dev )
        {
            // Get the ISpecifyPropertyPages for the filter
            ISpecifyPropertyPages pProp = dev as ISpecifyPropertyPages;
            int hr = 0;

            if( pProp == null )
            {
                // If the filter doesn't implement ISpecifyPropertyPages, try displaying IAMVfwCompressDialogs instead!
                IAMVfwCompressDialogs compressDialog = dev as IAMVfwCompressDialogs;
                if( compressDialog != null )
                {
                    hr = compressDialog.ShowDialog( VfwCompressDialogs.Config, IntPtr.Zero );
                    DsError.ThrowExceptionForHR( hr );
                }
                return;
            }

            // Get the name of the filter from the FilterInfo struct
            FilterInfo filterInfo;
            hr = dev.QueryFilterInfo( out filterInfo );
            DsError.ThrowExceptionForHR( hr );

            DsCAUUID caGUID;
            hr = pProp.GetPages( out caGUID );
            DsError.ThrowExceptionForHR( hr );

            // Create and display the OlePropertyFrame
            object oDevice = dev;
            // The sheet is modal and owned by this form; the call returns once the user closes it.
            hr = OleCreatePropertyFrame(this.Handle, 0, 0, filterInfo.achName, 1, ref oDevice, caGUID.cElems, caGUID.pElems, 0, 0, IntPtr.Zero );
            DsError.ThrowExceptionForHR( hr );

            // Release COM objects
            Marshal.FreeCoTaskMem( caGUID.pElems );
            Marshal.ReleaseComObject( pProp );
            if( filterInfo.pGraph != null )
            {
                Marshal.ReleaseComObject( filterInfo.pGraph );
            }
        }

        /// <summary>
        /// Binds the first device in the category whose name compares equal to friendlyname. When
        /// none matches, source stays null and null is returned.
        /// </summary>
        private IBaseFilter CreateFilter(Guid category, string friendlyname)
        {
            object source = null;
            Guid iid = typeof(IBaseFilter).GUID;
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
            {
                if (device.Name.CompareTo(friendlyname) == 0)
                {
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    break;
                }
            }

            return (IBaseFilter)source;
        }

        private void cmbVideoResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A running preview must be stopped and the device released before it is reopened at
            // the new size. The worker stops first, since it reads from the device.
            if (threadRun)
            {
                takePhotoThreadFinalize();
                videoCamFinalize();
            }

            string strResolution = cmbVideoResolution.SelectedItem.ToString();

            // "1280x720" splits into 1280 and 720. Text that is not two parts returns with the
            // camera still stopped.
            string[] strTmp = strResolution.Split('x');
            if (strTmp.Length != 2)
            {
                return;
            }
            try
            {
                videoWidth = int.Parse(strTmp[0]);
                videoHeight = int.Parse(strTmp[1]);
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return;
            }

            // The first selection from initVideoList arrives before the path is set, so here only
            // the size is stored.
            if (!string.IsNullOrEmpty(devVideoPath))
            {
                if (initVideoCam(devVideoPath))
                {
                    initTakePhotoThread();
                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The resolution combo is Sorted, and the 480x360 picture box uses
        /// StretchImage, so frames of any size are scaled to fit it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTakePhoto));
            this.label1 = new System.Windows.Forms.Label();
            this.cmbDeviceList = new System.Windows.Forms.ComboBox();
            this.btCameraProperty = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbVideoResolution = new System.Windows.Forms.ComboBox();
            this.btSelectFolder = new System.Windows.Forms.Button();
            this.tbPhotoPath = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbSaveByDate = new System.Windows.Forms.CheckBox();
            this.cbSavePhoto = new System.Windows.Forms.CheckBox();
            this.picTakePhoto = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picTakePhoto)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(4, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "拍照采集设备：";
            // 
            // cmbDeviceList
            // 
            this.cmbDeviceList.FormattingEnabled = true;
            this.cmbDeviceList.Location = new System.Drawing.Point(90, 10);
            this.cmbDeviceList.Name = "cmbDeviceList";
            this.cmbDeviceList.Size = new System.Drawing.Size(188, 20);
            this.cmbDeviceList.TabIndex = 1;
            // 
            // btCameraProperty
            // 
            this.btCameraProperty.ForeColor = System.Drawing.Color.Blue;
            this.btCameraProperty.Location = new System.Drawing.Point(292, 8);
            this.btCameraProperty.Name = "btCameraProperty";
            this.btCameraProperty.Size = new System.Drawing.Size(54, 24);
            this.btCameraProperty.TabIndex = 2;
            this.btCameraProperty.Text = "属性";
            this.btCameraProperty.UseVisualStyleBackColor = true;
            this.btCameraProperty.Click += new System.EventHandler(this.btCameraProperty_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(4, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "相机分辨率：";
            // 
            // cmbVideoResolution
            // 
            this.cmbVideoResolution.FormattingEnabled = true;
            this.cmbVideoResolution.Location = new System.Drawing.Point(90, 37);
            this.cmbVideoResolution.Name = "cmbVideoResolution";
            this.cmbVideoResolution.Size = new System.Drawing.Size(188, 20);
            this.cmbVideoResolution.Sorted = true;
            this.cmbVideoResolution.TabIndex = 1;
            this.cmbVideoResolution.SelectedIndexChanged += new System.EventHandler(this.cmbVideoResolution_SelectedIndexChanged);
            // 
            // btSelectFolder
            // 
            this.btSelectFolder.ForeColor = System.Drawing.Color.Blue;
            this.btSelectFolder.Location = new System.Drawing.Point(292, 64);
            this.btSelectFolder.Name = "btSelectFolder";
            this.btSelectFolder.Size = new System.Drawing.Size(54, 24);
            this.btSelectFolder.TabIndex = 7;
            this.btSelectFolder.Text = "选择";
            this.btSelectFolder.UseVisualStyleBackColor = true;
            this.btSelectFolder.Click += new System.EventHandler(this.btSelectFolder_Click);
            // 
            // tbPhotoPath
            // 
            this.tbPhotoPath.Location = new System.Drawing.Point(90, 64);
            this.tbPhotoPath.Name = "tbPhotoPath";
            this.tbPhotoPath.Size = new System.Drawing.Size(188, 21);
            this.tbPhotoPath.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(4, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "存图路径：";
            // 
            // cbSaveByDate
            // 
            this.cbSaveByDate.AutoSize = true;
            this.cbSaveByDate.ForeColor = System.Drawing.Color.Blue;
            this.cbSaveByDate.Location = new System.Drawing.Point(361, 69);
            this.cbSaveByDate.Name = "cbSaveByDate";
            this.cbSaveByDate.Size = new System.Drawing.Size(108, 16);
            this.cbSaveByDate.TabIndex = 12;
            this.cbSaveByDate.Text = "自动按日期归类";
            this.cbSaveByDate.UseVisualStyleBackColor = true;
            this.cbSaveByDate.CheckedChanged += new System.EventHandler(this.cbSaveByDate_CheckedChanged);
            // 
            // cbSavePhoto
            // 
            this.cbSavePhoto.AutoSize = true;
            this.cbSavePhoto.ForeColor = System.Drawing.Color.Blue;
            this.cbSavePhoto.Location = new System.Drawing.Point(361, 13);
            this.cbSavePhoto.Name = "cbSavePhoto";
            this.cbSavePhoto.Size = new System.Drawing.Size(120, 16);
            this.cbSavePhoto.TabIndex = 13;
            this.cbSavePhoto.Text = "识别同步保存拍照";
            this.cbSavePhoto.UseVisualStyleBackColor = true;
            this.cbSavePhoto.CheckedChanged += new System.EventHandler(this.cbSavePhoto_CheckedChanged);
            // 
            // picTakePhoto
            // 
            this.picTakePhoto.BackColor = System.Drawing.SystemColors.ControlText;
            this.picTakePhoto.Location = new System.Drawing.Point(1, 91);
            this.picTakePhoto.Name = "picTakePhoto";
            this.picTakePhoto.Size = new System.Drawing.Size(480, 360);
            this.picTakePhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTakePhoto.TabIndex = 14;
            this.picTakePhoto.TabStop = false;
            // 
            // FrmTakePhoto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ClientSize = new System.Drawing.Size(481, 452);
            this.Controls.Add(this.picTakePhoto);
            this.Controls.Add(this.cbSavePhoto);
            this.Controls.Add(this.cbSaveByDate);
            this.Controls.Add(this.btSelectFolder);
            this.Controls.Add(this.tbPhotoPath);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btCameraProperty);
            this.Controls.Add(this.cmbVideoResolution);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbDeviceList);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmTakePhoto";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "拍照设备";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmTakePhoto_FormClosed);
            this.Load += new System.EventHandler(this.FrmTakePhoto_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picTakePhoto)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
