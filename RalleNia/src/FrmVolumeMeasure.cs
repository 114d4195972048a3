/*
 * Runs a volume-measuring window for one of three 3D camera families, chosen by whether the
 * configured VolumeDevice text contains "Core", "Doki" or "ShiYin", tested in that order
 * everywhere. Load puts the device's DLL folder on PATH, initialises the device, draws the
 * overlays and starts a worker thread. The worker keeps grabbing frames into the shared ptrImage
 * buffer and shows them in pbVolumeView. A ManualResetEvent, set by the trigger button or by the
 * ShiYin retry rule, makes the worker call measurePackageVolume on the UI thread. That method
 * reads L, W and H into iPackageInfo, draws the package outline, fills the labels, and sends or
 * saves the result. Rectangles move between control pixels and camera pixels through the shared
 * dZoomCoef, and objUpdateUI guards the line lists that Paint draws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Configuration;
using Volume;

namespace RalleNia
{
    public partial class FrmVolumeMeasure : Form
    {
        /// <summary>
        /// 体积测量窗体
        /// </summary>
        #region variable declaration area

        FrmMain _form; // 获取FrmMain窗体
        #region Analog camera resolution
        /// <summary>
        /// Frame size in pixels of Core and Doki images and of the ShiYin depth image. The overlays
        /// and the calibration rectangle are scaled against this 640 width.
        /// </summary>
        private int iWidth = 640;
        private int iHeight = 480;
        #endregion
        #region Fish eye camera resolution,color
        /// <summary>
        /// ShiYin colour frame size. ptrImage is sized from it, so a full colour frame fits in the
        /// buffer.
        /// </summary>
        private int iColorWidth = 1280;
        private int iColorHeight = 960;
        #endregion
        #region Channel number
        /// <summary>
        /// Bytes per pixel in ptrImage and in the ShiYin colour copy: three, for 24-bit B, G, R.
        /// </summary>
        private int iChannel = 3;
        #endregion
        #region Camera component id
        /// <summary>
        /// Compared with each ShiYin image's componentID to tell depth images from colour images.
        /// </summary>
        private const int TY_COMPONENT_DEPTH_CAM = 0x00010000;  // 深度相机组件
        private const int TY_COMPONENT_RGB_CAM = 0x00100000;    // 彩色相机组件
        #endregion
        /// <summary>
        /// Last bitmap built from ptrImage on the Core and Doki path. It is handed to pbVolumeView
        /// and not used again here.
        /// </summary>
        Bitmap rgbImage;                //分辨率圖
        /// <summary>
        /// Started by initMeasureVolumeThread. FormClosed stops it and sets it to null.
        /// </summary>
        Thread volumeThread;            //工作線程
        /// <summary>
        /// Loop flag of measureVolumeThread. It is set true just before Start and false when the
        /// form closes.
        /// </summary>
        bool threadRun;                 //线程状态    
        /// <summary>
        /// Shared frame buffer. The worker writes each frame into it, and savePickupImage reads it
        /// on the UI thread, so a saved picture is whatever frame is there at that moment.
        /// </summary>
        byte[] ptrImage;                //原始图数据
        /// <summary>
        /// Four package corners as x,y pairs in image pixels: [0],[1] is the first corner and
        /// [6],[7] the fourth. They are filled by the ShiYin result or by the Core and Doki corner
        /// calls.
        /// </summary>
        int[] iObjectPoint;				//绘制包裹边界点
        /// <summary>
        /// Starts unsignalled. Set asks the worker for one measurement, and the worker Resets it
        /// before measuring.
        /// </summary>
        public ManualResetEvent syncMeasure = new ManualResetEvent(false); //同步状态

        /// <summary>
        /// Lock for lines and safePlaneLines. Paint takes it, and so does every method that
        /// rebuilds or clears the lists.
        /// </summary>
        private object objUpdateUI = new object();              //避免图像标注数据的冲突
        /// <summary>
        /// Doki result struct passed by ref to DimensionSDK_Run, which writes length, width and
        /// height into it.
        /// </summary>
        public DimensionParameters getDimensionParameters;  //维示机数据

        #region 鼠标调试标定区域
        /// <summary>
        /// Mouse-down point in pbVolumeView coordinates. The opposite rectangle corner follows the
        /// mouse.
        /// </summary>
        Point start;
        /// <summary>
        /// Set by mouse down and by markCalibrationPlane. Paint draws rectCali only while this is
        /// true.
        /// </summary>
        bool blnDraws = false; // 控制是否开始绘图  
        /// <summary>
        /// Calibration rectangle in pbVolumeView pixels. tsbCalibration_Click scales it up to
        /// camera pixels.
        /// </summary>
        Rectangle rectCali = new Rectangle();  //标定区域 
        #endregion
        /// <summary>
        /// Last measured length, width and height at [0], [1] and [2]. A failed Core or ShiYin
        /// measurement sets all three to zero.
        /// </summary>
        int[] iPackageInfo;  //实时包裹信息  0-LWH 
        /// <summary>
        /// Shared scale factor that several methods reassign. When drawing it is control width over
        /// image width: 0.75 for 480/640, or 0.375 for 480/1280. tsbCalibration_Click sets it to
        /// the inverse, 640/480.
        /// </summary>
        double dZoomCoef;  //缩放比例 

        /// <summary>
        /// True only after a successful device initialisation in Load. It gates the worker, both
        /// toolbar actions and the shutdown calls on close.
        /// </summary>
        bool bInit3D = false; //是否完成了初始化动作

        #region 图像标注
        /// <summary>
        /// Line Class 
        /// </summary>
        public class Line
        {
            /// <summary>
            /// Endpoints in pbVolumeView pixels, as Paint draws them.
            /// </summary>
            public Point StartPoint = Point.Empty;
            public Point EndPoint = Point.Empty;

            public Line(Point startPoint)
            {
                // Both ends start at the given point, so a new Line has zero length until EndPoint
                // is set.
                StartPoint = startPoint;
                EndPoint = startPoint;
            }
        }
        /// <summary>
        /// declare Drawing Line
        /// </summary>
        Line drawingLine1;
        /// <summary>
        /// Reused by markSafePlanePosition and markPackagePosition. Each call replaces them with
        /// new Line objects.
        /// </summary>
        Line drawingLine2;
        Line drawingLine3;
        Line drawingLine4;

        /// <summary>
        /// LineList
        /// </summary>
        private List<Line> lines = new List<Line>();
        /// <summary>
        /// lines holds the package outline (blue) and safePlaneLines the fixed Core outline (red),
        /// both in control pixels. Paint reads them under objUpdateUI.
        /// </summary>
        private List<Line> safePlaneLines = new List<Line>();
        #endregion

        #region 数据输出相关workerThread
        /// <summary>
        /// Created in Load only when UART output is off. sendToExpressSystem uses it.
        /// </summary>
        private clsSendText sendVolume;   // 数据输出到焦点模式
        /// <summary>
        /// Created and opened in Load when UartBindOutput is nonzero, and closed in FormClosed.
        /// </summary>
        private SerialPort serialPort;  // 数据输出到串口
        #endregion

        #region 水印输出数据
        /// <summary>
        /// Barcode and weight texts. They are put into the serial, message and keyboard output, the
        /// watermark and the Excel row, and the barcode also names the image file. They are public,
        /// and this class only reads them.
        /// </summary>
        public string strDecodeOut;
        public string strWeightOut;
        #endregion

        #region 安全带平面参数
        /// <summary>
        /// Both rectangles are built from the stored Plane values. They reach the ShiYin SDK
        /// through the two IntPtr fields, whose memory is freed right after the writes.
        /// </summary>
        private Rectangle bgRect; // 设置背景平面
        private Rectangle safeRect; // 设置安全平面
        private IntPtr intPtrbgRect;
        private IntPtr intPtrsafeRect;
        /// <summary>
        /// Raised on the UI thread by a calibration request. The ShiYin branch of the worker reads
        /// it, writes the plane, calibrates, then clears it.
        /// </summary>
        private bool m_bSafePlane;
        /// <summary>
        /// ShiYin measurement retries left. It is reset to VolumeRetry at load, after a success,
        /// and when it runs out.
        /// </summary>
        private int retryNum;
        #endregion

        #endregion

        #region constructor function
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="form"></param>
        public FrmVolumeMeasure(FrmMain form)
            : base()
        {
            // The controls must exist before anything else. _form is kept for the menu item, the
            // sound player and window placement.
            InitializeComponent();
            _form = form;
        }
        #endregion

        #region FrmVolumeMeasure_FormClosed
        /// <summary>
        /// FrmVolumeMeasure窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmVolumeMeasure_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 获取FrmMain窗体-菜单项“测量包裹”将checked属性设置为false
            _form.msVolumeCamera.Checked = false;

            // The loop flag is cleared first and the thread is then aborted, so the worker stops
            // whether it is sleeping, waiting on the event or inside an SDK call. Setting the
            // field to null keeps a second close from touching the thread.
            if (volumeThread != null)
            {
                threadRun = false;
                volumeThread.Abort();
                volumeThread = null;
            }
            try
            {
                // Device shutdown runs only if initialisation succeeded. It uses the same
                // device-string test as Load, so each branch undoes its own init call.
                if (bInit3D)
                {
                    if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
                    {
                        clsVolumeMeasure.VolumeSystemFinalize();
                    }
                    else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
                    {
                        clsVolumeMeasure.DimensionSDK_Close();
                    }
                    else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
                    {
                        CTyVolume.TYVolumeSystemDeinit();
                    }
                }
            }
            catch(Exception ex)
            {
                MsgBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
            }
            // The port exists only if UART output was on at load. The IsOpen check skips a port
            // that failed to open.
            if (serialPort != null && serialPort.IsOpen)
            {
                serialPort.Close();
            }
        }
        #endregion

        #region FrmVolumeMeasure_Load
        /// <summary>
        /// FrmVolumeMeasure 页面加载完成后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmVolumeMeasure_Load(object sender, EventArgs e)
        {
            //跨线程对控件进行操作
            Control.CheckForIllegalCrossThreadCalls = false;
            // Cross-thread checks are switched off just above; this lets the worker set
            // tsbCalibration.Enabled directly. With Owner set and a manual start position, the
            // form's left edge goes to FrmMain's right edge at the same top. For example, FrmMain
            // at (100, 50) and 800 wide places this form at (900, 50).
            Owner = _form;
            StartPosition = FormStartPosition.Manual; //设置窗口显示位置为手动
            Location = new Point(Owner.Location.X + Owner.Width, Owner.Location.Y);  //窗体右方
            // Clears any pending trigger, so the first frames do not start a measurement.
            syncMeasure.Reset();  //同步设置重置为非终止状态
            // Retry budget for ShiYin measurements that return a zero size.
            retryNum = FrmMain.sysconfig.volumeConfig.VolumeRetry;

            #region 添加体积的ddl文件路径到环境变量下
            // Each branch appends the device's DLL folder, under the program directory, to this
            // process's PATH. It adds a ';' only when PATH does not already end with one, so the
            // SDK's native libraries can be found when they are first loaded. Only this process's
            // environment changes.
            string strEnvPath = Environment.GetEnvironmentVariable("PATH");
            // Device names match by substring, so the first of Core, Doki and ShiYin found in
            // VolumeDevice wins. A value that matches none leaves bInit3D false, and no worker
            // starts.
            if(FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
            {
                //判断当前环境PATH变量的值是否以";"结束，如果是则拼接字符串时不需要前缀分号，否则需要前缀分号
                if (strEnvPath.EndsWith(";"))
                {
                    Environment.SetEnvironmentVariable("PATH", strEnvPath + AppDomain.CurrentDomain.BaseDirectory + "\\CoreDll");
                }
                else
                {
                    Environment.SetEnvironmentVariable("PATH", strEnvPath + ';' + AppDomain.CurrentDomain.BaseDirectory + "\\CoreDll");
                }

                // The calibration button is enabled for every recognised device, even if
                // initialisation then fails. The button's handler checks bInit3D itself.
                tsbCalibration.Enabled = true;
                // Init3DMeasureSystem reports its own failures and returns false. This catch
                // covers only exceptions that escape it.
                try
                {
                    // 初始化3D体积测量系统
                    bInit3D = Init3DMeasureSystem();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
            {
                //判断当前环境PATH变量的值是否以";"结束，如果是则拼接字符串时不需要前缀分号，否则需要前缀分号
                if (strEnvPath.EndsWith(";"))
                {
                    Environment.SetEnvironmentVariable("PATH", strEnvPath + AppDomain.CurrentDomain.BaseDirectory + "\\DokiDll");
                }
                else
                {
                    Environment.SetEnvironmentVariable("PATH", strEnvPath + ';' + AppDomain.CurrentDomain.BaseDirectory + "\\DokiDll");
                }

                tsbCalibration.Enabled = true;
                try
                {
                    // 初始化3D体积测量系统
                    bInit3D = InitDokiMeasureSystem();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
            {
                //判断当前环境PATH变量的值是否以";"结束，如果是则拼接字符串时不需要前缀分号，否则需要前缀分号
                if (strEnvPath.EndsWith(";"))
                {
                    Environment.SetEnvironmentVariable("PATH", strEnvPath + AppDomain.CurrentDomain.BaseDirectory + "\\ShiYinDll");
                }
                else
                {
                    Environment.SetEnvironmentVariable("PATH", strEnvPath + ';' + AppDomain.CurrentDomain.BaseDirectory + "\\ShiYinDll");
                }

                tsbCalibration.Enabled = true;
                try
                {
                    // 初始化3D体积测量系统
                    // The first argument is the same as in InitShiYinMeasureSystem; the second is
                    // true here to force a fresh initialisation. The SDK properties are written
                    // only after a 0 result.
                    int result = CTyVolume.TYVolumeSystemInit(true, true);    //强制重初始化
                    // Only a 0 result counts as success. Then initVolumeParameters writes the
                    // configured SDK properties, and the device is marked ready.
                    if(result == 0)
                    {
                        initVolumeParameters();
                        bInit3D = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            #endregion

            // The order matters: markSafePlanePosition sets dZoomCoef, which markCalibrationPlane
            // uses. The worker starts last so that its buffers exist before the first frame.
            if (bInit3D)
            {
                markSafePlanePosition(); //绘制安全带
                markCalibrationPlane(); // 绘制标定区域
                // None of these three steps run when initialisation failed, so no frames are shown
                // and both toolbar actions report the device as not ready.
                initMeasureVolumeThread(); // 开启实时测量体积工作线程
            }

            #region 数据输出
            // Convert.ToBoolean treats any nonzero UartBindOutput as true. Exactly one of
            // serialPort and sendVolume is created.
            if(Convert.ToBoolean(FrmMain.sysconfig.assistantCfg.UartBindOutput))  // 输出到串口
            {
                // Port name and baud rate come from outputPortCfg with no parity; the other port
                // settings keep the SerialPort defaults.
                serialPort = new SerialPort(FrmMain.sysconfig.outputPortCfg.OutputSerialPortName, FrmMain.sysconfig.outputPortCfg.OutputSerialBaudRate, Parity.None);
                try
                {
                   // A port that fails to open is kept but stays closed, and every later write is
                   // skipped by the IsOpen check.
                   serialPort.Open();
                 }
                catch (Exception)
                {
                   MessageBox.Show("请检查输出串口是否正常连接\n");
                }
            }
            else
            {
                // Used later for keyboard-focus, window-handle or window-title output.
                sendVolume = new clsSendText(); // 数据输出到使用相同库的软件
            }
            #endregion
        }
        #endregion

        #region InitMeasureSystem
        /// <summary>
        /// ShiYin体积测量设备初始化
        /// </summary>
        /// <returns></returns>
        private bool InitShiYinMeasureSystem()
        {
            try
            {
                // Calls init with a second argument of false, unlike the forced call in Load. Any
                // nonzero code is a failure and shows a message.
                if (CTyVolume.TYVolumeSystemInit(true, false) != 0) // 0：表示SDK初始化成功
                {
                    MsgBox.Show(Properties.Resources.INITVOLUME_FAILED, Properties.Resources.POPUP_HINT);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Doki体积测量设备初始化
        /// </summary>
        /// <returns></returns>
        private bool InitDokiMeasureSystem()
        {
            int iRet = 0;
            // Receives the SDK version text. Only the return code of the call is checked, not the
            // text.
            byte[] sdkVersion = new byte[100];
            try
            {
                //获取版本号
                iRet = clsVolumeMeasure.DimensionSDK_Reversion(sdkVersion);
                // The Doki calls report success as 1. Any other code from the version query or
                // from Open stops initialisation with false.
                if (iRet != 1)
                {
                    MsgBox.Show(Properties.Resources.INITVOLUME_FAILED, Properties.Resources.POPUP_HINT);
                    return false;
                }
                //打开2个相机
                iRet = clsVolumeMeasure.DimensionSDK_Open();
                if (iRet != 1)
                {
                    MsgBox.Show(Properties.Resources.INITVOLUME_FAILED, Properties.Resources.POPUP_HINT);
                    return false;
                }
                //维示系调（无需每次调用）
                bool bCalibrateR = clsVolumeMeasure.DimensionSDK_CalibrateSystem(FrmMain.sysconfig.volumeConfig.PlaneX, FrmMain.sysconfig.volumeConfig.PlaneY,
                    FrmMain.sysconfig.volumeConfig.PlaneW, FrmMain.sysconfig.volumeConfig.PlaneH, false);
                // Calibrates with the stored Plane rectangle and false as the last argument. A
                // failure here only shows a warning and still returns true, so Load marks the
                // device ready.
                if (!bCalibrateR)
                {
                    MsgBox.Show(Properties.Resources.CALIBRATION_FAILED, Properties.Resources.POPUP_HINT);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Core体积测量设备初始化
        /// </summary>
        /// <returns></returns>
        private bool Init3DMeasureSystem()
        {
            try
            {
                // Three steps run in order, and each one stops on failure: identity check, system
                // init, then calibration with the stored Plane rectangle. Only a true from all
                // three returns true.
                if (!clsVolumeMeasure.IdentityCheckAPI())
                {
                    MsgBox.Show(Properties.Resources.AUTHORIZATION_FAILED, Properties.Resources.POPUP_HINT);
                    return false;
                }

                if (!clsVolumeMeasure.InitVolumeSystem())
                {
                    MsgBox.Show(Properties.Resources.INITVOLUME_FAILED, Properties.Resources.POPUP_HINT);
                    return false;
                }

                // The last argument is false here and true in tsbCalibration_Click.
                if (!clsVolumeMeasure.CalibrateVolumeSystem(FrmMain.sysconfig.volumeConfig.PlaneX, FrmMain.sysconfig.volumeConfig.PlaneY, FrmMain.sysconfig.volumeConfig.PlaneW, FrmMain.sysconfig.volumeConfig.PlaneH, false))
                {
                    MsgBox.Show(Properties.Resources.CALIBRATION_FAILED, Properties.Resources.POPUP_HINT);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
                return false;
            }
            return true;
        }
        #endregion

        #region 3D体积测量区域
        #region Worker Thread
        /// <summary>
        /// 体积测量工作线程,实时体积测量
        /// </summary>
        private void initMeasureVolumeThread()
        {
            //分配内存空间
            ptrImage = new byte[iColorWidth * iColorHeight * iChannel];  //分配BGR空间
            // The buffers are allocated before the thread starts because its first pass writes
            // into them. ptrImage holds 1280*960*3 = 3,686,400 bytes, enough for a 640x480 frame
            // (921,600 bytes) or a 1280x960 colour frame.
            iObjectPoint = new int[8];  //记录包裹角点像素坐标
            iPackageInfo = new int[3];  //存储包裹信息
            volumeThread = new Thread(measureVolumeThread);
            // threadRun is set before Start, so the loop does not exit on its first check.
            threadRun = true;
            volumeThread.Start();
        }

        /// <summary>
        /// Used with Invoke so that measurements and image updates run on the UI thread.
        /// </summary>
        private delegate void InvokeDelegate();
        private delegate void SafeUpdate3D(Bitmap bmpImage);
        /// <summary>
        /// Copies the picture's width*height*3 bytes straight to Scan0, so the rows are taken as tightly packed at
        /// width*3 bytes. That matches GDI+'s 4-byte row padding when width*3 is a multiple of 4,
        /// as it is for 640 (1920) and 1280 (3840).
        /// </summary>
        private Bitmap createBitmap24bppRgb(byte[] image, int width, int height)
        {
            // A new bitmap per call, sized from the arguments, not from the buffer length.
            Bitmap outputImage = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData bmpData = outputImage.LockBits(new Rectangle(0, 0, outputImage.Width, outputImage.Height), ImageLockMode.WriteOnly, outputImage.PixelFormat);
            IntPtr ptr = bmpData.Scan0;
            // Copies exactly width*height*3 bytes, for example 921,600 for 640x480, so the image
            // buffer must hold at least that many. GDI+ keeps 24bpp pixels in B, G, R order, which
            // matches the BGR buffer.
            Marshal.Copy(image, 0, ptr, width * height * 3);
            outputImage.UnlockBits(bmpData);
            // The caller owns the returned bitmap.
            return outputImage;
        }

        /// <summary>
        /// 体积数据连续测量,如高景体积相机持续外呼触发
        /// </summary>
        private void measureVolumeThread()
        {
            // Keeps its value across passes. A Doki return code that is neither negative nor 1
            // leaves the previous pass's value in place.
            bool bSingleTrigger = false;
            int iRetDk = 0;
            // pFrame is reused every pass, and its user buffer is replaced on each ShiYin pass.
            TY_FRAME_DATA pFrame = new TY_FRAME_DATA();
            IntPtr pImage = IntPtr.Zero;
            // Zeroes the Doki result once before the loop starts.
            if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
            {
                getDimensionParameters.length = 0;
                getDimensionParameters.width = 0;
                getDimensionParameters.height = 0;
            }
            while (threadRun)
            {
                if(FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
                {
                    #region 3D体积测量-Core相机 
                    // Core returns true when a frame was copied into ptrImage.
                    bSingleTrigger = clsVolumeMeasure.GetVolumeImage(ptrImage);
                    #endregion
                }
                else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
                {
                    #region 3D体积测量-DokiN2相机
                    // Doki writes the frame into ptrImage and the sizes into
                    // getDimensionParameters in one call.
                    iRetDk = clsVolumeMeasure.DimensionSDK_Run(ref getDimensionParameters, ptrImage);
                    if (iRetDk < 0)
                    {
                        bSingleTrigger = false;
                    }
                    else if (iRetDk == 1)
                    {
                        bSingleTrigger = true;
                    }
                    #endregion
                }
                else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
                {
                    #region 3D体积眼数据
                    // One unmanaged buffer per pass, sized for a depth image at 2 bytes per pixel
                    // plus a colour image: 640*480*2 + 1280*960*3 = 4,300,800 bytes. It is freed
                    // on failure below or after the image loop.
                    pFrame.bufferSize = iWidth * iHeight * 2 + iColorWidth * iColorHeight * iChannel; // 深度图 + 彩色图
                    pImage = Marshal.AllocHGlobal(pFrame.bufferSize);
                    pFrame.userBuffer = pImage;
                    // Only a 0 result counts as a frame. On any other result the pass skips both
                    // the sleep and the collection and starts again at once.
                    iRetDk = CTyVolume.TYVolumeSystemGetImage(ref pFrame, 100);
                    if (iRetDk != 0)
                    {
                        bSingleTrigger = false;
                        Marshal.FreeHGlobal(pImage);
                        continue;
                    }
                    else
                    {
                        bSingleTrigger = true;
                    }
                    #endregion
                }

                if (bSingleTrigger) // 3D位姿测量
                {
                    // A ShiYin frame can carry several images (validCount). Each one is shown only
                    // if its kind is enabled in config. An image of a disabled kind hits continue,
                    // which also skips the trigger check for that image.
                    if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
                    {
                        Bitmap rgbImage_ShiYin = null;
                        for (int i = 0; i < pFrame.validCount; i++)
                        {
                            TY_IMAGE_DATA image = pFrame.image[i];
                            if (image.componentID == TY_COMPONENT_DEPTH_CAM && FrmMain.sysconfig.volumeConfig.VolumeDepth == 1)
                            {
                                // Depth image: width*height 16-bit samples are copied out, turned
                                // into grey 32-bit pixels by ConvertDepthFrame, and written into a
                                // new Format32bppRgb bitmap.
                                byte[] depthFrame32 = new byte[pFrame.image[i].width * pFrame.image[i].height * 4];
                                short[] x2 = new short[pFrame.image[i].width * pFrame.image[i].height];
                                Marshal.Copy(pFrame.image[i].buffer, x2, 0, x2.Length);
                                ConvertDepthFrame(x2, depthFrame32, pFrame.image[i].width, pFrame.image[i].height);                        
                                rgbImage_ShiYin = new Bitmap(pFrame.image[i].width, pFrame.image[i].height, PixelFormat.Format32bppRgb);
                                BitmapData bitmapData = rgbImage_ShiYin.LockBits(
                                                    new Rectangle(0, 0, pFrame.image[i].width, pFrame.image[i].height),
                                                    ImageLockMode.WriteOnly, rgbImage_ShiYin.PixelFormat);
                                IntPtr iptData = bitmapData.Scan0;
                                Marshal.Copy(depthFrame32, 0, iptData, 4 * pFrame.image[i].width * pFrame.image[i].height);
                                rgbImage_ShiYin.UnlockBits(bitmapData);
                                try
                                {
                                    // Returning here ends the worker thread, since Invoke needs
                                    // the window handle.
                                    if (!this.IsHandleCreated && !this.IsDisposed)
                                        return;
                                    SafeUpdate3D UpdDepthImage = (Bitmap bmpImage) =>
                                    {
                                        this.pbVolumeView.Image = bmpImage;
                                    };

                                    // Invoke runs the assignment on the UI thread and waits for
                                    // it. Any exception from it, such as the form closing during
                                    // the call, is swallowed.
                                    pbVolumeView.Invoke(UpdDepthImage, new object[] { rgbImage_ShiYin });
                                }
                                catch
                                {
                                }
                            }
                            else if (image.componentID == TY_COMPONENT_RGB_CAM && FrmMain.sysconfig.volumeConfig.VolumeColor == 1)
                            {
                                // Colour image: copies width*height*3 bytes into ptrImage, which
                                // savePickupImage later reads, and then builds the shown bitmap
                                // from it.
                                Marshal.Copy(image.buffer, ptrImage, 0, image.width * image.height * iChannel);
                                rgbImage_ShiYin = createBitmap24bppRgb(ptrImage, image.width, image.height);
                                try
                                {
                                    if (!this.IsHandleCreated && !this.IsDisposed)
                                        return;
                                    SafeUpdate3D UpdDepthImage = (Bitmap bmpImage) =>
                                    {
                                        this.pbVolumeView.Image = bmpImage;
                                    };

                                    pbVolumeView.Invoke(UpdDepthImage, new object[] { rgbImage_ShiYin });
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                continue;
                            }                            

                            // 包裹测量
                            if (syncMeasure.WaitOne(50))
                            {
                                // Reset comes before the measurement, so a Set made during it,
                                // such as a ShiYin retry, starts the next one.
                                // measurePackageVolume runs on the UI thread through Invoke, and
                                // the worker waits until it returns.
                                syncMeasure.Reset();
                                this.Invoke(new InvokeDelegate(measurePackageVolume));
                            }
                        }
                        // Frees this pass's unmanaged buffer once every image in it has been
                        // copied out.
                        Marshal.FreeHGlobal(pImage);

                        // A calibration requested by the UI is applied here, between frames. The
                        // plane rectangles are written first. Then TYVolumeSystemCalib runs on the
                        // UI thread, and the Plane values are saved only when it returns 0.
                        if(m_bSafePlane)
                        {
                            setSafeAndBackgroundPlane();

                            try
                            {
                                this.Invoke(new EventHandler(delegate
                                {
                                    int rt = CTyVolume.TYVolumeSystemCalib();
                                    if (rt == 0)
                                    {
                                        SavePlaneParameters();
                                    }
                                    else
                                    {
                                        MsgBox.Show(Properties.Resources.CALIBRATION_FAILED, Properties.Resources.POPUP_HINT);
                                    }
                                }));
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            // The flag is cleared and the button re-enabled whether calibration
                            // succeeded or not. tsbCalibration_Click left the button disabled
                            // until this point.
                            m_bSafePlane = false;
                            tsbCalibration.Enabled = true;
                        }

                        // 包裹测量
                        if (syncMeasure.WaitOne(50))
                        {
                            // A second trigger check after each ShiYin frame, so a request is also
                            // seen when the frame had no enabled image.
                            syncMeasure.Reset();
                            this.Invoke(new InvokeDelegate(measurePackageVolume));
                        }
                    }
                    else
                    {
                        // Core and Doki frames are always shown as 640x480 bitmaps built straight
                        // from ptrImage.
                        rgbImage = createBitmap24bppRgb(ptrImage, iWidth, iHeight);
                        try
                        {
                            if (!this.IsHandleCreated && !this.IsDisposed)
                                return;
                            SafeUpdate3D UpdDepthImage = (Bitmap bmpImage) =>
                            {
                                this.pbVolumeView.Image = bmpImage;
                            };

                            pbVolumeView.Invoke(UpdDepthImage, new object[] { rgbImage });

                            // 包裹测量
                            if (syncMeasure.WaitOne(50))
                            {
                                // Unlike on the ShiYin path, the measurement call here sits inside
                                // the try, so an exception from measurePackageVolume is also
                                // swallowed.
                                syncMeasure.Reset();
                                this.Invoke(new InvokeDelegate(measurePackageVolume));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Each completed pass sleeps 100 ms on top of the trigger waits, so the view
                // refreshes at most about ten times a second.
                Thread.Sleep(100);          //让别的线程也运行下
                // Runs a full collection after every pass. Each pass allocates new bitmaps and,
                // for ShiYin depth images, new arrays.
                GC.Collect(); //强制调用GC
                             
            }
        }

        /// <summary>
        /// Turns 16-bit depth samples into grey 32-bit pixels. Each sample is shifted right by 3,
        /// which divides it by 8, and the low 8 bits go into B, G and R. The fourth byte of each
        /// pixel is not written, and Format32bppRgb ignores it.
        /// </summary>
        private void ConvertDepthFrame(short[] depthFrame, byte[] depthFrame32, int iWidth, int iHeight)
        {
            // The element counts of the two buffers: width*height shorts and width*height*4
            // bytes. The loop stops at whichever runs out first.
            int depthCount = iWidth * iHeight;
            int depth32Count = iWidth * iHeight * 4;
            for (int i16 = 0, i32 = 0; i16 < depthCount && i32 < depth32Count; i16++, i32 += 4)
            {
                // Example: 1600 becomes 200. 2400 becomes 300, and the byte cast keeps 44, so
                // brightness wraps every 2048 depth units.
                int depth = depthFrame[i16] >> 3;
                depthFrame32[i32 + 0] = (byte)depth;
                depthFrame32[i32 + 1] = (byte)depth;
                depthFrame32[i32 + 2] = (byte)depth;
            }
        }
        #endregion

        #region 窗体控件
        /// <summary>
        /// Starts a new calibration rectangle at the press point. The old rectangle stays in
        /// rectCali until the first drag with the left button.
        /// </summary>
        private void pbVolumeView_MouseDown(object sender, MouseEventArgs e)
        {
            start = e.Location;
            // This invalidates the form, not pbVolumeView. The box repaints on the next drag or
            // the next frame.
            this.Invalidate();
            blnDraws = true;
        }

        private void pbVolumeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (blnDraws)
            {
                // Only a drag with the left button resizes the rectangle.
                if (e.Button != MouseButtons.Left)
                    return;
                // Taking the minimum of both corners and the absolute differences gives a valid
                // rectangle for any drag direction. A drag from (300, 200) to (100, 50) gives
                // location (100, 50) and size 200 x 150.
                Point p = e.Location;
                //先确定矩形坐标
                rectCali.Location = new Point(Math.Min(start.X, p.X), Math.Min(start.Y, p.Y));
                //再确定矩形大小
                rectCali.Size = new Size(Math.Abs(start.X - p.X), Math.Abs(start.Y - p.Y));
                //Invalidate让控件重画
                this.pbVolumeView.Invalidate();
            }
        }

        /// <summary>
        /// Draws over the zoomed image in control pixels. The 480x360 box and the 640x480 frame
        /// share a 4:3 shape, so Zoom fills the box without borders. Control pixels are then image
        /// pixels times 0.75, the dZoomCoef the overlays use.
        /// </summary>
        private void pbVolumeView_Paint(object sender, PaintEventArgs e)
        {
            //当blnDraws为True时进行绘图
            if (blnDraws && pbVolumeView.Image != null)
            {
                // Locks the displayed Image object while drawing. A rectangle with zero width or
                // height is not drawn.
                lock (pbVolumeView.Image)  //Lock图像
                {
                    if (rectCali.Width > 0 && rectCali.Height > 0)
                    {
                        e.Graphics.DrawRectangle(new Pen(Color.Green, 3), rectCali); //矩形区域
                    }
                }
            }

            //标注线条
            using (Pen bluePen = new Pen(Color.Blue, 2), redPen = new Pen(Color.Red, 2))
            {
                // Reads the line lists under the same lock that the rebuilding methods take, so
                // Paint never sees a half-built outline.
                lock (objUpdateUI)
                {
                    foreach (var line in this.lines)
                    {
                        e.Graphics.DrawLine(bluePen, line.StartPoint, line.EndPoint);
                    }

                    foreach (var line in this.safePlaneLines)
                    {
                        e.Graphics.DrawLine(redPen, line.StartPoint, line.EndPoint);
                    }
                }
            }
        }
        #endregion

        #region 数据输出

        /// <summary>
        /// 数据输出到键盘焦点区
        /// </summary>
        /// <param name="text"></param>
        /// <param name="bEnterKey"></param>
        private void sendToExpressSystem(string text, bool bEnterKey)
        {
            // Uses the first configured target: the focused window when FocusPush is 1, else a
            // stored window handle, else a window found by title. With none of these set, nothing
            // is sent.
            if (1 == FrmMain.sysconfig.pickupConfig.FocusPush)  // 键盘输出外设
            {
                sendVolume.SendToCursor(text, bEnterKey);
            }
            else if (IntPtr.Zero != FrmMain.sysconfig.pickupConfig.BarcodeWin)  //对于类似通达信的相对专用的软件检索的输出设备
            {
                sendVolume.SendToHandle(FrmMain.sysconfig.pickupConfig.BarcodeWin, text, bEnterKey);
            }
            else if (!String.IsNullOrEmpty(FrmMain.sysconfig.pickupConfig.WindowTitle))  // 对于类似金蝶KIS 进销存的将数据输出至特定窗口
            {
                sendVolume.SendToWindow(FrmMain.sysconfig.pickupConfig.WindowTitle, text, bEnterKey);
            }
        }
        #endregion

        #region 保存图像
        /// <summary>
        /// 通用图片保存函数
        /// </summary>
        /// <param name="strPicPath"></param>
        private void savePickupImage(string strPicPath)
        {
            // The 1280x960 colour size is the default, and only ShiYin keeps it.
            int iW = this.iColorWidth;
            int iH = this.iColorHeight;
            // Core and Doki fill ptrImage with a 640x480 frame, as the view shows it.
            if (!FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
            {
                iW = this.iWidth;
                iH = this.iHeight;
            }
            try
            {
                // The colour frame is copied out, since ptrImage is not pinned and the worker keeps refilling it.
                Bitmap rgbBitmap = createBitmap24bppRgb(this.ptrImage, iW, iH);
                ImageFormat imgFormat = ImageFormat.Jpeg;
                string strImgSuffix = ".jpg";
                // An unknown ImageFormat value keeps JPEG and ".jpg".
                switch (FrmMain.sysconfig.pickupConfig.ImageFormat)
                {
                    case "PNG":
                        imgFormat = ImageFormat.Png;
                        strImgSuffix = ".png";
                        break;
                    case "BMP":
                        imgFormat = ImageFormat.Bmp;
                        strImgSuffix = ".bmp";
                        break;
                    case "JPG":
                        imgFormat = ImageFormat.Jpeg;
                        strImgSuffix = ".jpg";
                        break;
                }
                // With watermarking, the bitmap is passed on and disposed there; otherwise it is
                // saved and disposed here.
                if (1 == FrmMain.sysconfig.pickupConfig.ImageWaterMark)
                {
                    this.saveImageWithWaterMark(rgbBitmap, imgFormat, strPicPath + strImgSuffix);
                }
                else
                {
                    // The file path is strPicPath plus the extension picked above.
                    rgbBitmap.Save(strPicPath + strImgSuffix, imgFormat);
                    rgbBitmap.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 给图片添加水印,把扫描内容、日期、时间叠加水印
        /// </summary>
        /// <param name="srcImg">源图片</param>
        /// <param name="format">图片格式</param>
        /// <param name="destPath">目标地址</param>
        private void saveImageWithWaterMark(Bitmap srcImg, ImageFormat format, string destPath)
        {
            try
            {
                // The marked image makes a round trip through a memory stream in the target
                // format. It is then drawn onto a new bitmap of the same size and pixel format,
                // and that bitmap is what gets written to destPath.
                Stream str = new MemoryStream();
                //水印字符串
                Font f = new Font("Arial", 30, FontStyle.Bold, GraphicsUnit.Pixel);
                //水印位置
                Color cStr = Color.FromArgb(255, 255, 0, 0);
                // The four text rows in 50-pixel steps end 30 pixels above the bottom: at y = 750
                // to 900 on the 1280x960 colour frame, 270 to 420 on a 640x480 one.
                Point point = new Point(10, srcImg.Height - 210);
                Point point1 = new Point(10, srcImg.Height - 160);
                Point point2 = new Point(10, srcImg.Height - 110);
                Point point3 = new Point(10, srcImg.Height - 60);

                // Fully opaque red text, 30 pixels high, starting at x = 10.
                SolidBrush br = new SolidBrush(cStr);
                Graphics g = Graphics.FromImage(srcImg);
                // Rows from top to bottom: date and time, barcode, weight followed by kg, and
                // L*W*H from iPackageInfo, for example 300*200*150.
                g.DrawString("日期：" + DateTime.Now.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss"),
                    f, br, point);
                g.DrawString("条码：" + strDecodeOut, f, br, point1);
                g.DrawString("重量：" + strWeightOut + "kg", f, br, point2);
                g.DrawString("体积：" + iPackageInfo[0].ToString() + "*" + iPackageInfo[1].ToString() + "*" + iPackageInfo[2].ToString(), f, br, point3);

                // The Graphics is released before the save, so all drawing is in srcImg when it is
                // encoded.
                g.Dispose();

                //将加水印后的图片保存到流中
                srcImg.Save(str, format);
                str.Position = 0;

                Image markedImage = Image.FromStream(str);
                Bitmap bitmap = new Bitmap(srcImg.Width, srcImg.Height, srcImg.PixelFormat);
                Graphics g1 = Graphics.FromImage(bitmap);
                g1.DrawImage(markedImage, new Point(0, 0));
                bitmap.Save(destPath, format);

                g1.Dispose();
                bitmap.Dispose();
                markedImage.Dispose();
                // srcImg is disposed here, so callers must not use it after this call.
                srcImg.Dispose();
                str.Dispose();
                f.Dispose();
                br.Dispose();
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// 保存彩色图片
        /// </summary>
        private void saveVolumeColorPhoto(string strFolderPath, string strPhotoName)
        {
            string strPicPath = "";

            // Saving needs colour mode. In ShiYin depth mode the worker copies no colour frames
            // into ptrImage, so a warning is shown instead.
            if (1 == FrmMain.sysconfig.volumeConfig.VolumeColor)// 彩色
            {
                try
                {
                    #region 图片名称从扫描头获取
                    // The path is the folder plus strDecodeOut, and savePickupImage adds the
                    // extension.
                    strPicPath = strFolderPath + strPhotoName;
                    this.savePickupImage(strPicPath);
                    #endregion
                }
                catch (Exception ex)
                {
                    // DefaultDesktopOnly shows the warning on the default desktop, outside this
                    // form's ownership.
                    MessageBox.Show(ex.Message, "SYS-ScanHand", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            else
            {
                MessageBox.Show("请将体积相机切换到彩色图模式！", "SYS-ScanHand", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }
        #endregion

        #region measurePackageVolume
        /// <summary>
        /// 测量体积数据,并用到后期的数据处理
        /// 包裹保存图片采用软件自带的极简存储
        /// </summary>
        private void measurePackageVolume()
        {
            // Runs on the UI thread, because the worker calls it through Invoke. The Invoke calls
            // inside it therefore run their delegates at once.
            bool bSingleTrigger = false;
            int iRetDk = 0;
            string strTempFolderPath = "";

            // Returns only when there is no handle and the form is not disposed.
            if (!this.IsHandleCreated && !this.IsDisposed)
                return;

            // The labels show -- until a result arrives, and a failed measurement leaves them that
            // way.
            this.Invoke(new MethodInvoker(delegate
            {
                lbShowLength.Text = "--";
                lbWidth.Text = "--";
                lbHeight.Text = "--";
                lbShowVolume.Text = "--";
            }));

            #region 清空之前的标注
            lock (objUpdateUI)
            {
                // Removes the old outline at once. markPackagePosition clears the list again
                // before adding the new one.
                lines.Clear();
            }
            #endregion

            if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
            {
                #region 计算长宽高
                // ProcessAPI performs the Core measurement. On false all three sizes become 0, and
                // nothing after the size checks runs.
                bSingleTrigger = clsVolumeMeasure.ProcessAPI();
                if(!bSingleTrigger)
                {
                    iPackageInfo[0] = 0;
                    iPackageInfo[1] = 0;
                    iPackageInfo[2] = 0;
                }
                else
                {
                    iPackageInfo[0] = clsVolumeMeasure.GetLengthAPI();
                    iPackageInfo[1] = clsVolumeMeasure.GetWidthAPI();
                    iPackageInfo[2] = clsVolumeMeasure.GetHeightAPI();
                }
                #endregion
            }
            else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
            {
                TYPackageInfo pkgInfo = new TYPackageInfo();
                // Codes 0 and -1 both accept the result. Any other code zeroes the sizes.
                int iRt = CTyVolume.TYVolumeSystemGetVolume(ref pkgInfo);
                if (-1 == iRt || 0 == iRt)
                {
                    // Each axis is scaled by its configured correction and truncated. For example,
                    // sizeX 300.4 with a correction of 1.02 gives 306.408, stored as 306.
                    iPackageInfo[0] = (int)(pkgInfo.sizeX * FrmMain.sysconfig.volumeConfig.VolumeLengthCalibrationValue);
                    iPackageInfo[1] = (int)(pkgInfo.sizeY * FrmMain.sysconfig.volumeConfig.VolumeWidthCalibrationValue);
                    iPackageInfo[2] = (int)(pkgInfo.sizeZ * FrmMain.sysconfig.volumeConfig.VolumeHeightCalibrationValue);
                    // Corners come from the depth image when VolumeDepth is 1, otherwise from the
                    // colour image when VolumeColor is 1. Depth wins when both flags are 1, and
                    // with neither set, iObjectPoint keeps the previous corners.
                    if (1 == FrmMain.sysconfig.volumeConfig.VolumeDepth)
                    {
                        iObjectPoint[0] = (int)pkgInfo.pixelPoints[0];
                        iObjectPoint[1] = (int)pkgInfo.pixelPoints[1];
                        iObjectPoint[2] = (int)pkgInfo.pixelPoints[2];
                        iObjectPoint[3] = (int)pkgInfo.pixelPoints[3];
                        iObjectPoint[4] = (int)pkgInfo.pixelPoints[4];
                        iObjectPoint[5] = (int)pkgInfo.pixelPoints[5];
                        iObjectPoint[6] = (int)pkgInfo.pixelPoints[6];
                        iObjectPoint[7] = (int)pkgInfo.pixelPoints[7];
                    }
                    else if (1 == FrmMain.sysconfig.volumeConfig.VolumeColor)
                    {
                        iObjectPoint[0] = (int)pkgInfo.pixelPointsRGB[0];
                        iObjectPoint[1] = (int)pkgInfo.pixelPointsRGB[1];
                        iObjectPoint[2] = (int)pkgInfo.pixelPointsRGB[2];
                        iObjectPoint[3] = (int)pkgInfo.pixelPointsRGB[3];
                        iObjectPoint[4] = (int)pkgInfo.pixelPointsRGB[4];
                        iObjectPoint[5] = (int)pkgInfo.pixelPointsRGB[5];
                        iObjectPoint[6] = (int)pkgInfo.pixelPointsRGB[6];
                        iObjectPoint[7] = (int)pkgInfo.pixelPointsRGB[7];
                    }
                }
                else
                {
                    iPackageInfo[0] = 0;
                    iPackageInfo[1] = 0;
                    iPackageInfo[2] = 0;
                }

                // 略微干扰
                if (iPackageInfo[0] == 0 || iPackageInfo[1] == 0 || iPackageInfo[2] == 0)
                {
                    // A zero axis counts as a failed try. With VolumeRetry 3: the first failure
                    // leaves 2 and sets syncMeasure, the second leaves 1 and sets it again, and
                    // the third reaches 0, resets to 3 and stops. That gives at most three tries
                    // in a row.
                    --retryNum;
                    if(retryNum <= 0)
                    {
                        retryNum = FrmMain.sysconfig.volumeConfig.VolumeRetry;
                    }
                    else
                    {
                        // The worker sees this Set at its next trigger wait and measures again.
                        syncMeasure.Set(); //设置为终止状态
                    }
                    bSingleTrigger = false;
                }
                else
                {
                    // Any complete result restores the full retry budget.
                    retryNum = FrmMain.sysconfig.volumeConfig.VolumeRetry;
                    bSingleTrigger = true;
                }
            }
            else if(FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
            {
                // Doki runs its own measurement here, apart from the worker's last result. Zeroing
                // first means a result that does not fill all three sizes is caught below.
                getDimensionParameters.length = 0;
                getDimensionParameters.width = 0;
                getDimensionParameters.height = 0;
                iRetDk = clsVolumeMeasure.DimensionSDK_Run(ref getDimensionParameters, ptrImage);
                // A negative code, any code other than 1, or any zero size returns at once. There
                // is then no outline, the labels stay --, and there is no output and no retry.
                if (iRetDk < 0)
                {
                    return;
                }
                else if (iRetDk == 1)
                {
                    if (getDimensionParameters.length == 0 || getDimensionParameters.width == 0 || getDimensionParameters.height == 0)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                if (iRetDk == 1 && getDimensionParameters.length != 0 && getDimensionParameters.width != 0 && getDimensionParameters.height != 0)
                {
                    // Doki sizes are used as the SDK gives them, with no correction factors.
                    iPackageInfo[0] = getDimensionParameters.length;
                    iPackageInfo[1] = getDimensionParameters.width;
                    iPackageInfo[2] = getDimensionParameters.height;
                    bSingleTrigger = true;
                }
            }

            if (bSingleTrigger)
            {
                // The corners are fetched first: the order rule below reads them.
                #region 绘制包裹的边界坐标
                markPackagePosition();
                #endregion

                this.Invoke(new MethodInvoker(delegate
                {
                    // FixLenOutput 1 shows L and W in measured order. Otherwise the orientation
                    // rule may swap them, but only on screen.
                    if(1 == FrmMain.sysconfig.volumeConfig.FixLenOutput)  // 按测量顺序输出长宽
                    {
                        this.lbShowLength.Text = this.iPackageInfo[0].ToString();
                        this.lbWidth.Text = this.iPackageInfo[1].ToString();
                    }
                    else
                    {
                        // 根据包裹在图像中的朝向决定长宽的显示顺序
                        int iDeltaY = this.iObjectPoint[5] - this.iObjectPoint[1];
                        // iDeltaY is the y step from corner 0 to corner 2, and iDeltaX is the x
                        // step from corner 1 to corner 3. Example: corners (100,100), (200,100),
                        // (200,400) and (100,400) with L=400 and W=150 give iDeltaY=300 and
                        // iDeltaX=-100. So 150 goes to the length label and 400 to the width
                        // label.
                        int iDeltaX = this.iObjectPoint[6] - this.iObjectPoint[2];
                        // The swap needs both conditions: a smaller x span than y span, and a
                        // measured length greater than the width. The output below still uses the
                        // stored order.
                        if (Math.Abs(iDeltaX) < Math.Abs(iDeltaY) && this.iPackageInfo[0] > this.iPackageInfo[1])
                        {
                            this.lbShowLength.Text = this.iPackageInfo[1].ToString();
                            this.lbWidth.Text = this.iPackageInfo[0].ToString();
                        }
                        else
                        {
                            this.lbShowLength.Text = this.iPackageInfo[0].ToString();
                            this.lbWidth.Text = this.iPackageInfo[1].ToString();
                        }
                    }

                    this.lbHeight.Text = this.iPackageInfo[2].ToString();
                    // The volume is the int product L*W*H, for example 300*200*150 = 9,000,000. It
                    // fits only while the product stays within int.MaxValue, 2,147,483,647.
                    this.lbShowVolume.Text = (this.iPackageInfo[0] * this.iPackageInfo[1] * this.iPackageInfo[2]).ToString();
                }));

                if (FrmMain.sysconfig.assistantCfg.CloseVoice == 0)
                {
                    // Called synchronously, so the output below waits until it returns.
                    _form.sndPlayer.PlaySync();
                }

                #region process data output
                // AutoSend gates the database and the output. Image saving below does not depend
                // on it.
                if (1 == FrmMain.sysconfig.pickupConfig.AutoSend)  // 输出包裹数据
                {
                    #region 保存数据至数据库
                    if (1 == FrmMain.sysconfig.dataBaseCfg.EnableDB)  // 数据保存数据库
                    {
                        // Stores the barcode, the weight and the three sizes.
                        clsApp.AppendMeasuredValue(strDecodeOut, strWeightOut, this.iPackageInfo[0], this.iPackageInfo[1], this.iPackageInfo[2]);
                    }
                    #endregion

                    #region 数据输出
                    // Only one output route is used, checked in the order UART, app, keyboard.
                    if (1 == FrmMain.sysconfig.assistantCfg.UartBindOutput) // 数据经串口输出至辅助终端
                    {
                        #region 数据输出至辅助终端
                        string strRet = String.Empty;
                        // With cameraType Camera_None the line sent to the serial port has no barcode.
                        // It is [weight sep] L sep W sep H sep volume. For example, with "," it
                        // reads "2.5,300,200,150,9000000".
                        if (FrmMain.sysconfig.cameraType == (int)CameraType.Camera_None)
                        {
                            // Weight is added only when weighing is enabled and not in real-time
                            // mode.
                            if (1 == FrmMain.sysconfig.weightParaCfg.WeightEnable && FrmMain.sysconfig.weightParaCfg.RealTimeWeight == 0)
                            {
                                strRet = $"{strRet}{strWeightOut}{FrmMain.sysconfig.assistantCfg.UartBindSprt}";
                            }
                            strRet += iPackageInfo[0].ToString();
                            strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.UartBindSprt}{iPackageInfo[1].ToString()}";
                            strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.UartBindSprt}{iPackageInfo[2].ToString()}";
                            strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.UartBindSprt}{(iPackageInfo[0] * iPackageInfo[1] * iPackageInfo[2]).ToString()}";
                        }
                        else
                        {
                            // With WeightTrigger 0 the line starts with the barcode and a
                            // separator.
                            if (FrmMain.sysconfig.weightParaCfg.WeightTrigger == 0)
                            {
                                strRet = $"{strDecodeOut}{FrmMain.sysconfig.assistantCfg.UartBindSprt}";
                            }
                            if (1 == FrmMain.sysconfig.weightParaCfg.WeightEnable && FrmMain.sysconfig.weightParaCfg.RealTimeWeight == 0)
                            {
                                strRet = $"{strRet}{strWeightOut}{FrmMain.sysconfig.assistantCfg.UartBindSprt}";
                            }

                            // CustomFlag 4 sends the volume product instead of L, W and H.
                            if(FrmMain.sysconfig.customCfg.CustomFlag == 4)
                            {
                                int nVolume = iPackageInfo[0] * iPackageInfo[1] * iPackageInfo[2];
                                strRet += nVolume.ToString();
                            }
                            else
                            {
                                strRet += iPackageInfo[0].ToString();
                                strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.UartBindSprt}{iPackageInfo[1].ToString()}";
                                strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.UartBindSprt}{iPackageInfo[2].ToString()}";
                            }
                        }

                        // serialPort is created in Load only when UartBindOutput is true, so this
                        // branch relies on the same flag having been set at load time. A port that
                        // failed to open there was reported then, and gets nothing.
                        if (serialPort.IsOpen)
                        {
                            // The text is written as it stands, encoded with the port's Encoding,
                            // and this code adds no terminator.
                            serialPort.Write(strRet);
                        }
                        #endregion
                    }
                    else if (1 == FrmMain.sysconfig.assistantCfg.AppOutput)  //数据输出至辅助软件
                    {
                        #region 数据输出至辅助软件
                        // Same field order as the UART line, but with HandleBindSprt and never the
                        // volume product.
                        string strRet = String.Empty;
                        if (FrmMain.sysconfig.weightParaCfg.WeightTrigger == 0)
                        {
                            strRet = $"{strDecodeOut}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}";
                        }
                        if (1 == FrmMain.sysconfig.weightParaCfg.WeightEnable && FrmMain.sysconfig.weightParaCfg.RealTimeWeight == 0)
                        {
                            strRet = $"{strRet}{strWeightOut}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}";
                        }

                        strRet += iPackageInfo[0].ToString();
                        strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}{iPackageInfo[1].ToString()}";
                        strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}{iPackageInfo[2].ToString()}";

                        CopyDataStruct cd;
                        cd.dwData = IntPtr.Zero;
                        cd.lpData = strRet;
                        // cbData is the text's byte length in Encoding.Default plus one for a
                        // closing null. "A,300,200,150" gives 13 + 1 = 14.
                        cd.cbData = Encoding.Default.GetBytes(strRet).Length + 1;
                        // The target window is found by its exact title, AppName. SendMessage
                        // waits until that window has handled WM_COPYDATA.
                        Win32.SendMessage(Win32.FindWindow(null, FrmMain.sysconfig.assistantCfg.AppName), (int)Win32.Msgs.WM_COPYDATA, 0, ref cd);
                        #endregion
                    }
                    else if (1 == FrmMain.sysconfig.assistantCfg.HandleBindOutput) // 数据输出至键盘
                    {
                        #region 数据输出至焦点
                        string strRet = String.Empty;
                        if (FrmMain.sysconfig.customCfg.CustomFlag == 3)
                        {
                            // CustomFlag 3 divides each size by 10, rounding halves away from
                            // zero: 305 becomes 31 and 304 becomes 30. This overwrites
                            // iPackageInfo, so the Excel row below and any later watermark also
                            // get the divided values.
                            this.iPackageInfo[0] = (int)Math.Round(iPackageInfo[0] / 10.0, MidpointRounding.AwayFromZero);
                            this.iPackageInfo[1] = (int)Math.Round(iPackageInfo[1] / 10.0, MidpointRounding.AwayFromZero);
                            this.iPackageInfo[2] = (int)Math.Round(iPackageInfo[2] / 10.0, MidpointRounding.AwayFromZero);
                        }

                        if (FrmMain.sysconfig.weightParaCfg.WeightTrigger == 0)
                        {
                            strRet = $"{strDecodeOut}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}";
                        }
                        if (1 == FrmMain.sysconfig.weightParaCfg.WeightEnable && FrmMain.sysconfig.weightParaCfg.RealTimeWeight == 0)
                        {
                            strRet = $"{strRet}{strWeightOut}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}";
                        }

                        if(FrmMain.sysconfig.customCfg.CustomFlag == 4)
                        {
                            int nVolume = iPackageInfo[0] * iPackageInfo[1] * iPackageInfo[2];
                            strRet += nVolume.ToString();
                        }
                        else
                        {
                            strRet += iPackageInfo[0].ToString();
                            strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}{iPackageInfo[1].ToString()}";
                            strRet = $"{strRet}{FrmMain.sysconfig.assistantCfg.HandleBindSprt}{iPackageInfo[2].ToString()}";
                        }
                        // true asks for an Enter key after the text.
                        this.sendToExpressSystem(strRet, true);
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region 存储测量数据及图片
                // SaveImage is read with Convert.ToBoolean, so any nonzero value saves.
                if (Convert.ToBoolean(FrmMain.sysconfig.pickupConfig.SaveImage))  // 存储图片
                {
                    #region 创建存储测量数据和图像的文件夹

                    if (1 == FrmMain.sysconfig.pickupConfig.ImageCategory) // 以图片区分 => 以日期区分
                    {
                        // The date folder name is appended straight to ImagePath, so ImagePath
                        // needs its own trailing separator.
                        strTempFolderPath = FrmMain.sysconfig.pickupConfig.ImagePath + DateTime.Now.ToString("yyyy-MM-dd") + Path.DirectorySeparatorChar;
                    }
                    else  // 以最上层文件夹区分 => 以日期区分
                    {
                        strTempFolderPath = FrmMain.sysconfig.pickupConfig.ImagePath;
                    }

                    // The folder is created on demand, and DirectoryInfo.Create also makes any
                    // missing parent folders.
                    if (!Directory.Exists(strTempFolderPath))
                    {
                        DirectoryInfo dInfo = new DirectoryInfo(strTempFolderPath);
                        dInfo.Create();
                    }
                    #endregion

                    #region 保存彩色图
                    // With WeightTrigger 1 the photo is always saved. Otherwise it is saved only
                    // with watermarking on, and then an Excel row is added too.
                    if (1 == FrmMain.sysconfig.weightParaCfg.WeightTrigger)
                    {
                        this.saveVolumeColorPhoto(strTempFolderPath, strDecodeOut);
                    }
                    else
                    {
                        if (1 == FrmMain.sysconfig.pickupConfig.ImageWaterMark)
                        {
                            this.saveVolumeColorPhoto(strTempFolderPath, strDecodeOut);

                            #region 保存数据记录至Excel文件
                            // Row fields: barcode, weight, the L*W*H text, the volume product,
                            // then date and time.
                            string[] sData = { strDecodeOut, strWeightOut, iPackageInfo[0].ToString() + "*" + iPackageInfo[1].ToString() + "*" + iPackageInfo[2].ToString(), (iPackageInfo[0] * iPackageInfo[1] * iPackageInfo[2]).ToString(), DateTime.Now.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss") };
                            // The workbook sits in the same folder as the images.
                            ExcelOperate.insertExcelRow(strTempFolderPath + "包裹记录.xlsx", sData);
                            #endregion
                        }
                    }
                    #endregion
                }
                #endregion
            }
        }
        #endregion

        #region 设置安全带平面
        /// <summary>
        /// 设置安全带平面
        /// </summary>
        /// <returns></returns>
        private bool SavePlaneParameters()
        {
            // Writes the Plane rectangle and the three correction factors into the appSettings of
            // the program's own config file. RefreshSection makes later ConfigurationManager reads
            // see the new values. A missing key makes the indexer return null, so the assignment
            // throws, a message is shown and false is returned.
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            try
            {
                cfa.AppSettings.Settings["VolumePlaneX"].Value = FrmMain.sysconfig.volumeConfig.PlaneX.ToString(); // 体积标定区域X坐标
                cfa.AppSettings.Settings["VolumePlaneY"].Value = FrmMain.sysconfig.volumeConfig.PlaneY.ToString(); // 体积标定区域Y坐标
                cfa.AppSettings.Settings["VolumePlaneW"].Value = FrmMain.sysconfig.volumeConfig.PlaneW.ToString(); // 体积标定区域宽
                cfa.AppSettings.Settings["VolumePlaneH"].Value = FrmMain.sysconfig.volumeConfig.PlaneH.ToString(); // 体积标定区域高
                cfa.AppSettings.Settings["VolumeLengthCalibrationValue"].Value = FrmMain.sysconfig.volumeConfig.VolumeLengthCalibrationValue.ToString(); // 体积长校正
                cfa.AppSettings.Settings["VolumeWidthCalibrationValue"].Value = FrmMain.sysconfig.volumeConfig.VolumeWidthCalibrationValue.ToString(); // 体积宽校正
                cfa.AppSettings.Settings["VolumeHeightCalibrationValue"].Value = FrmMain.sysconfig.volumeConfig.VolumeHeightCalibrationValue.ToString(); // 体积高校正
                cfa.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception e)
            {
                MsgBox.Show(e.Message);
                return false;
            }
            return true;
        }
        #endregion
        #region 标定
        /// <summary>
        /// Needs a ready device and depth mode (VolumeColor not 1), because the rectangle is scaled
        /// against the 640 depth width.
        /// </summary>
        private void tsbCalibration_Click(object sender, EventArgs e)
        {
            Rectangle safeRectangle = new Rectangle();
            bool result = false;

            if (!bInit3D)
            {
                MsgBox.Show(Properties.Resources.VOLUME_UNREADY, Properties.Resources.POPUP_HINT);
                return;
            }
            if (1 == FrmMain.sysconfig.volumeConfig.VolumeColor)
            {
                MsgBox.Show(Properties.Resources.CALIBRATION_FORMAT_FAILED, Properties.Resources.POPUP_HINT);
                return;
            }

            // Disabled while the handler runs. It is enabled again at the end, or by the worker
            // for ShiYin.
            tsbCalibration.Enabled = false;

            DialogResult dlgr = MsgBox.Show(Properties.Resources.CALIBRATION_HINT, Properties.Resources.POPUP_HINT, MessageBoxButtons.YesNo);
            if (dlgr == DialogResult.Yes)
            {
                // dZoomCoef becomes 640/480 here, which turns control pixels into camera pixels.
                // After truncation, rectCali (127, 97, 225, 165) gives (169, 129, 300, 220).
                dZoomCoef = (double)iWidth / pbVolumeView.Width;
                safeRectangle.X = (int)(rectCali.X * dZoomCoef);
                safeRectangle.Y = (int)(rectCali.Y * dZoomCoef);
                safeRectangle.Width = (int)(rectCali.Width * dZoomCoef);
                safeRectangle.Height = (int)(rectCali.Height * dZoomCoef);

                if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
                {
                    // Doki and Core calibrate at once, with true as the last argument. ShiYin only
                    // stores the rectangle and raises m_bSafePlane for the worker.
                    result = clsVolumeMeasure.DimensionSDK_CalibrateSystem(safeRectangle.X, safeRectangle.Y, safeRectangle.Width, safeRectangle.Height, true);
                }
                else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
                {
                    result = clsVolumeMeasure.CalibrateVolumeSystem(safeRectangle.X, safeRectangle.Y, safeRectangle.Width, safeRectangle.Height, true);
                }
                else if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
                {
                    FrmMain.sysconfig.volumeConfig.PlaneX = safeRectangle.X;
                    FrmMain.sysconfig.volumeConfig.PlaneY = safeRectangle.Y;
                    FrmMain.sysconfig.volumeConfig.PlaneW = safeRectangle.Width;
                    FrmMain.sysconfig.volumeConfig.PlaneH = safeRectangle.Height;
                    m_bSafePlane = true;
                    // Returns with the button still disabled. The worker enables it again after
                    // calibrating.
                    return;
                }

                // The Plane values are updated and saved only after a successful calibration.
                // Answering No changes nothing.
                if (!result)
                {
                    MsgBox.Show(Properties.Resources.CALIBRATION_FAILED, Properties.Resources.POPUP_HINT);
                }
                else
                {
                    FrmMain.sysconfig.volumeConfig.PlaneX = safeRectangle.X;
                    FrmMain.sysconfig.volumeConfig.PlaneY = safeRectangle.Y;
                    FrmMain.sysconfig.volumeConfig.PlaneW = safeRectangle.Width;
                    FrmMain.sysconfig.volumeConfig.PlaneH = safeRectangle.Height;
                    SavePlaneParameters();
                }
            }
            tsbCalibration.Enabled = true;
        }
        #endregion

        #region 触发测量
        private void tsbVolumeTrigger_Click(object sender, EventArgs e)
        {
            if (!bInit3D)
            {
                MsgBox.Show(Properties.Resources.VOLUME_UNREADY, Properties.Resources.POPUP_HINT);
                return;
            }
            // The worker picks up the request at its next 50 ms wait. Several clicks before then
            // still give a single measurement.
            syncMeasure.Set(); //设置为终止状态
        }
        #endregion

        /// <summary>
        /// 体素的安全带设置
        /// 手动触发测量时不会调用测量函数
        /// 鼠标标注区域可能为其他颜色
        /// </summary>
        private void setSafeAndBackgroundPlane()
        {
            // Both rectangles equal the stored Plane rectangle, in camera pixels.
            bgRect = new Rectangle(FrmMain.sysconfig.volumeConfig.PlaneX, FrmMain.sysconfig.volumeConfig.PlaneY, FrmMain.sysconfig.volumeConfig.PlaneW, FrmMain.sysconfig.volumeConfig.PlaneH);
            safeRect = new Rectangle(FrmMain.sysconfig.volumeConfig.PlaneX, FrmMain.sysconfig.volumeConfig.PlaneY, FrmMain.sysconfig.volumeConfig.PlaneW, FrmMain.sysconfig.volumeConfig.PlaneH);
            // Marshal.SizeOf of a Rectangle is 16 bytes, four ints: X, Y, Width, Height.
            int iRectSize = Marshal.SizeOf(bgRect);
            intPtrbgRect = Marshal.AllocHGlobal(iRectSize);
            Marshal.StructureToPtr(bgRect, intPtrbgRect, true);
            int iSafeRectSize = Marshal.SizeOf(safeRect);
            intPtrsafeRect = Marshal.AllocHGlobal(iSafeRectSize);
            Marshal.StructureToPtr(safeRect, intPtrsafeRect, true);
            // Written as the depth region of interest and as the SAFE_RECT property, with each
            // property given its byte size.
            CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_int4_DEPTH_ROI, intPtrbgRect, iRectSize);
            CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_int4_SAFE_RECT, intPtrsafeRect, iSafeRectSize);
            Marshal.FreeHGlobal(intPtrbgRect);
            Marshal.FreeHGlobal(intPtrsafeRect);
        }

        /// <summary>
        /// 标定窗口初始化
        /// </summary>
        private void markCalibrationPlane()
        {
            // Scales the stored Plane rectangle into control pixels with the current dZoomCoef and
            // turns drawing on. At 0.75, the rectangle (170, 130, 300, 220) becomes (127, 97, 225,
            // 165).
            blnDraws = true;
            rectCali.X = (int)(FrmMain.sysconfig.volumeConfig.PlaneX * dZoomCoef);
            rectCali.Y = (int)(FrmMain.sysconfig.volumeConfig.PlaneY * dZoomCoef);
            rectCali.Width = (int)(FrmMain.sysconfig.volumeConfig.PlaneW * dZoomCoef);
            rectCali.Height = (int)(FrmMain.sysconfig.volumeConfig.PlaneH * dZoomCoef);
        }

        /// <summary>
        /// 初始化体积测量参数
        /// </summary>
        private void initVolumeParameters()
        {
            // One 4-byte buffer is reused. Each setting is written as a 32-bit int and then passed
            // with size 4.
            IntPtr intPtrData = Marshal.AllocHGlobal(4);
            try
            {
                // enableColor true=彩色 false=深度
                Marshal.WriteInt32(intPtrData, FrmMain.sysconfig.volumeConfig.EnableColor);
                CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_bool_ENABLE_COLOR, intPtrData, 4);
                // TY_PM_THIN_THRESHOLD
                Marshal.WriteInt32(intPtrData, FrmMain.sysconfig.volumeConfig.ThinThreshold);
                CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_int_THIN_THRED, intPtrData, 4);
                // 设置工作模式
                Marshal.WriteInt32(intPtrData, FrmMain.sysconfig.volumeConfig.AlwaysBox);
                CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_bool_ALWAYS_BOX, intPtrData, 4);
                // TY_PM_RECALIB
                Marshal.WriteInt32(intPtrData, FrmMain.sysconfig.volumeConfig.RedoUnblankIrReg);
                CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_bool_REDO_UNBLANK_IRREG, intPtrData, 4);
                // TY_PM_OBJECT_LEAST_HEIGHT
                Marshal.WriteInt32(intPtrData, FrmMain.sysconfig.volumeConfig.LeastHeight);
                CTyVolume.TYVolumeSystemWriteProperty(TY_PM_TYPE.ID_PM_int_LEAST_HEIGHT, intPtrData, 4);

                // Freed once all five properties are written.
                Marshal.FreeHGlobal(intPtrData);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        #region 图像标注
        /// <summary>
        /// 标注包裹位置
        /// </summary>
        private void markSafePlanePosition()
        {
            Point startPoint = Point.Empty;
            Point endPoint = Point.Empty;

            int[] iSafePosition = new int[10];
            lock (objUpdateUI)
            {
                safePlaneLines.Clear();
                // The 480/640 = 0.75 scale is set for every device before the branches, and
                // markCalibrationPlane relies on it right after.
                dZoomCoef = (double)pbVolumeView.Width / iWidth;
                if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
                {
                    // Core: the x,y pairs at [0] to [7] are joined as corners 0-1, 1-2, 2-3 and
                    // 0-3.
                    iSafePosition[0] = 80;
                    iSafePosition[1] = 440;
                    iSafePosition[2] = 76;
                    iSafePosition[3] = 19;
                    iSafePosition[4] = 619;
                    iSafePosition[5] = 14;
                    iSafePosition[6] = 622;
                    iSafePosition[7] = 435;
                    iSafePosition[8] = 348;
                    iSafePosition[9] = 227;
                }
                else if(FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
                {
                    iSafePosition[0] = 80;
                    iSafePosition[1] = 440;
                    iSafePosition[2] = 76;
                    iSafePosition[3] = 19;
                    iSafePosition[4] = 619;
                    iSafePosition[5] = 14;
                    iSafePosition[6] = 622;
                    iSafePosition[7] = 435;
                    iSafePosition[8] = 348;
                    iSafePosition[9] = 227;
                    // Doki fills the same values but returns before any line is made, so no red
                    // outline appears.
                    return;
                }
                else if(FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
                {
                    // ShiYin writes the stored Plane rectangle to the SDK instead of drawing.
                    setSafeAndBackgroundPlane();
                    return;
                }

                // Example: (80, 440) times 0.75 becomes (60, 330).
                startPoint.X = (int)(iSafePosition[0] * dZoomCoef);
                startPoint.Y = (int)(iSafePosition[1] * dZoomCoef);
                endPoint.X = (int)(iSafePosition[2] * dZoomCoef);
                endPoint.Y = (int)(iSafePosition[3] * dZoomCoef);
                drawingLine1 = new Line(startPoint);
                drawingLine1.EndPoint = endPoint;
                safePlaneLines.Add(drawingLine1);
                startPoint.X = (int)(iSafePosition[2] * dZoomCoef);
                startPoint.Y = (int)(iSafePosition[3] * dZoomCoef);
                endPoint.X = (int)(iSafePosition[4] * dZoomCoef);
                endPoint.Y = (int)(iSafePosition[5] * dZoomCoef);
                drawingLine2 = new Line(startPoint);
                drawingLine2.EndPoint = endPoint;
                safePlaneLines.Add(drawingLine2);
                startPoint.X = (int)(iSafePosition[4] * dZoomCoef);
                startPoint.Y = (int)(iSafePosition[5] * dZoomCoef);
                endPoint.X = (int)(iSafePosition[6] * dZoomCoef);
                endPoint.Y = (int)(iSafePosition[7] * dZoomCoef);
                drawingLine3 = new Line(startPoint);
                drawingLine3.EndPoint = endPoint;
                safePlaneLines.Add(drawingLine3);
                // The fourth line joins corner 0 to corner 3 and closes the outline.
                startPoint.X = (int)(iSafePosition[0] * dZoomCoef);
                startPoint.Y = (int)(iSafePosition[1] * dZoomCoef);
                endPoint.X = (int)(iSafePosition[6] * dZoomCoef);
                endPoint.Y = (int)(iSafePosition[7] * dZoomCoef);
                drawingLine4 = new Line(startPoint);
                drawingLine4.EndPoint = endPoint;
                safePlaneLines.Add(drawingLine4);
            }
        }

        /// <summary>
        /// 标注包裹位置
        /// </summary>
        private void markPackagePosition()
        {
            Point startPoint = Point.Empty;
            Point endPoint = Point.Empty;

            lock (objUpdateUI)
            {
                lines.Clear();

                // Only the ShiYin colour view is 1280 wide; Core and Doki corners are in 640x480.
                if (1 == FrmMain.sysconfig.volumeConfig.VolumeColor && FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("ShiYin"))
                {
                    // The scale is 480/1280 = 0.375 for a ShiYin colour view and 0.75 otherwise. A
                    // colour corner at (640, 480) lands at (240, 180).
                    dZoomCoef = (double)pbVolumeView.Width / iColorWidth;
                }
                else
                {
                    dZoomCoef = (double)pbVolumeView.Width / iWidth;
                }
                
                // Core and Doki fetch their corners here. ShiYin corners were already stored by
                // measurePackageVolume.
                if (FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Core"))
                {
                    clsVolumeMeasure.GetRectangleSignPoint(iObjectPoint);
                }
                else if(FrmMain.sysconfig.pickupConfig.VolumeDevice.Contains("Doki"))
                {
                    clsVolumeMeasure.DimensionSDK_GetObjCoordinate(iObjectPoint);
                }
               
                // Same pattern as the red outline: corners 0-1, 1-2, 2-3 and 0-3.
                startPoint.X = (int)(iObjectPoint[0] * dZoomCoef);
                startPoint.Y = (int)(iObjectPoint[1] * dZoomCoef);
                endPoint.X = (int)(iObjectPoint[2] * dZoomCoef);
                endPoint.Y = (int)(iObjectPoint[3] * dZoomCoef);
                drawingLine1 = new Line(startPoint);
                drawingLine1.EndPoint = endPoint;
                lines.Add(drawingLine1);

                startPoint.X = (int)(iObjectPoint[2] * dZoomCoef);
                startPoint.Y = (int)(iObjectPoint[3] * dZoomCoef);
                endPoint.X = (int)(iObjectPoint[4] * dZoomCoef);
                endPoint.Y = (int)(iObjectPoint[5] * dZoomCoef);
                drawingLine2 = new Line(startPoint);
                drawingLine2.EndPoint = endPoint;
                lines.Add(drawingLine2);

                startPoint.X = (int)(iObjectPoint[4] * dZoomCoef);
                startPoint.Y = (int)(iObjectPoint[5] * dZoomCoef);
                endPoint.X = (int)(iObjectPoint[6] * dZoomCoef);
                endPoint.Y = (int)(iObjectPoint[7] * dZoomCoef);
                drawingLine3 = new Line(startPoint);
                drawingLine3.EndPoint = endPoint;
                lines.Add(drawingLine3);


                startPoint.X = (int)(iObjectPoint[0] * dZoomCoef);
                startPoint.Y = (int)(iObjectPoint[1] * dZoomCoef);
                endPoint.X = (int)(iObjectPoint[6] * dZoomCoef);
                endPoint.Y = (int)(iObjectPoint[7] * dZoomCoef);
                drawingLine4 = new Line(startPoint);
                drawingLine4.EndPoint = endPoint;
                lines.Add(drawingLine4);
            }
        }
        #endregion
        #endregion

        #region 工具栏控件响应
        private void tsbVolumeConfig_Click(object sender, EventArgs e)
        {
            // The options dialog is modal, with this form as its owner, so the handler returns
            // only after the dialog closes.
            FrmVolumeOption foption = new FrmVolumeOption();
            foption.Text = tsbVolumeConfig.Text;
            foption.ShowDialog(this);
            return;
        }
        #endregion

        #region 清空图像标注
        /// <summary>
        /// 清空图像标注
        /// </summary>
        public void clearObjectMarker()
        {
            // Clears only the package outline. Nothing here invalidates the view, so the outline
            // disappears at the next repaint.
            lock (objUpdateUI)
            {
                lines.Clear();
            }
        }
        #endregion

        #region 标定
        /// <summary>
        /// 标定
        /// </summary>
        public void doDefaultCalibration()
        {
            // Public counterpart of the calibration button that uses a fixed rectangle.
            Rectangle safeRectangle = new Rectangle();  //标定框
            if (!bInit3D)
            {
                MsgBox.Show(Properties.Resources.VOLUME_UNREADY, Properties.Resources.POPUP_HINT);
                return;
            }
            if (1 == FrmMain.sysconfig.volumeConfig.VolumeColor)
            {
                MsgBox.Show(Properties.Resources.CALIBRATION_FORMAT_FAILED, Properties.Resources.POPUP_HINT);
                return;
            }

            // Fixed rectangle in camera pixels, stored straight into the Plane values.
            safeRectangle.X = 170;
            safeRectangle.Y = 130;
            safeRectangle.Width = 300;
            safeRectangle.Height = 220;

            FrmMain.sysconfig.volumeConfig.PlaneX = safeRectangle.X;
            FrmMain.sysconfig.volumeConfig.PlaneY = safeRectangle.Y;
            FrmMain.sysconfig.volumeConfig.PlaneW = safeRectangle.Width;
            FrmMain.sysconfig.volumeConfig.PlaneH = safeRectangle.Height;
            // The drawn rectangle uses whatever dZoomCoef was last set, which is 0.75 after Load.
            markCalibrationPlane();
            // Only the ShiYin worker path reads m_bSafePlane. For Core and Doki this method
            // therefore stores and draws the rectangle but starts no calibration. For ShiYin, the
            // Plane values are saved in the worker after a 0 result.
            m_bSafePlane = true;
        }
        #endregion
    }
}
