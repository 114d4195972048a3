/*
 * Holds the program's shared application state, its SQL Server helpers, its file-picker dialogs,
 * its numeric validators and the configuration structs that together make up one
 * SystemConfiguration. Database work always starts with GeneratorConnectionString, which rebuilds
 * the static sConnectionString from FrmMain.sysconfig.dataBaseCfg. The other helpers then use that
 * string. Every query opens its own connection and closes it before returning. AppendMeasuredValue
 * stores one scanned parcel: it first asks CheckPackageInfoExist whether the bill code already
 * exists, and only inserts when it does not. CheckRegsiterStatus uses the same query helper to
 * look up a key derived by clsComputerInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text.RegularExpressions;
using MvCamCtrl.NET;
using System.Diagnostics.Eventing.Reader;
using System.Net.Sockets;
using System.Linq;
using System.Management;

namespace RalleNia
{
    /// <summary>
    /// Static helper class; only OpenDialog is an instance member, so everything else is reached as
    /// clsApp.Member.
    /// </summary>
    public class clsApp
    {
        public static string sVersion = "A"; //standerd version
        public static string sAppName = "GarnoDex Scanner Application";
        /// <summary>
        /// Shared connection string, empty until GeneratorConnectionString runs and rewritten by
        /// every later call, so it always reflects the current database config.
        /// </summary>
        public static string sConnectionString = "";
        /// <summary>
        /// Set as a side effect of GeneratorConnectionString from the assembly's GuidAttribute; it
        /// stays empty until that method has run at least once.
        /// </summary>
        public static string sGuid = "";
        
        /// <summary>
        /// Reads the AssemblyTitle attribute of this assembly; if the attribute is absent the cast
        /// yields null and reading Title throws a NullReferenceException.
        /// </summary>
        public static string GetAssemblyTitle()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            AssemblyTitleAttribute aTitle = (AssemblyTitleAttribute)
                                            AssemblyTitleAttribute.GetCustomAttribute(thisAssembly, typeof(AssemblyTitleAttribute));
            return aTitle.Title;
        }
        
        /// <summary>
        /// Records one measurement row keyed by the decoded bill code and returns true on success.
        /// It also returns true when the bill code is already stored, in which case nothing is
        /// written. It returns false only when the insert itself fails.
        /// </summary>
        public static bool AppendMeasuredValue(string strDecodeOut, string strWeightOut, float fLength, float fWidth, float fHeight)
        {
            string sSql = "";
            DateTime dTimeNow = DateTime.Now;
            // The device number from the database config is what ends up in Created_by, not the
            // Windows login name.
            string userName = FrmMain.sysconfig.dataBaseCfg.DeviceNumber;
            string sErrorMessage = "";

            // Refreshes sConnectionString so the insert below uses the current server settings;
            // the existence check repeats this call.
            GeneratorConnectionString();

            sSql = "insert into inventory(Id,Billcode,Weight,Length,width,Height,Created_at,Created_by) ";
            sSql = sSql + " values(newid(),@Billcode,@Weight,@Length,@Width,@Height,@CreatedAt,@CreatedBy)";

            // Every value is sent as text: floats and the timestamp go through ToString with the
            // current culture, so 12.5f becomes "12.5" or "12,5" depending on regional settings.
            // Null bill code, weight or device number become empty strings.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@Billcode", strDecodeOut ?? ""),
                new SqlParameter("@Weight", strWeightOut ?? ""),
                new SqlParameter("@Length", fLength.ToString()),
                new SqlParameter("@Width", fWidth.ToString()),
                new SqlParameter("@Height", fHeight.ToString()),
                new SqlParameter("@CreatedAt", dTimeNow.ToString()),
                new SqlParameter("@CreatedBy", userName ?? "")
            };

            // Duplicate guard on Billcode. A failed lookup reports false, so the insert is still
            // attempted in that case.
            if (CheckPackageInfoExist(strDecodeOut))
            {
                return true;
            }

            // The Id column is filled by newid() on the server, so no key is generated here.
            return ExecuteSQL(sSql, sConnectionString, parameters, ref sErrorMessage);
        }
        
        /// <summary>
        /// Builds and caches the connection string, then returns it: server on fixed port 1433,
        /// then database, user id and password from FrmMain.sysconfig.dataBaseCfg, with a
        /// 100-second connect timeout. Callers may use either the return value or the static field.
        /// </summary>
        public static string GeneratorConnectionString()
        {
            string strConnectionString = "";
            Assembly asm = typeof(Program).Assembly;

            // The Program assembly must carry a GuidAttribute; without one, indexing [0] on the
            // empty array throws before the connection string is touched.
            System.Runtime.InteropServices.GuidAttribute attribute = (System.Runtime.InteropServices.GuidAttribute)asm.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0];

            sGuid = attribute.Value;

            // The ",1433" suffix pins the TCP port, so a server configured on another port needs
            // ServerIp to be changed here rather than in config.
            strConnectionString = string.Format("Data Source={0},1433;", FrmMain.sysconfig.dataBaseCfg.ServerIp);
            sConnectionString = strConnectionString + "Database=" + FrmMain.sysconfig.dataBaseCfg.DatabaseName + ";user id=" + FrmMain.sysconfig.dataBaseCfg.UserName + ";password=" + FrmMain.sysconfig.dataBaseCfg.Password + ";Connect Timeout=100";

            return sConnectionString;
        }
        
        /// <summary>
        /// Returns true only when the lookup succeeds and finds at least one inventory row with
        /// this bill code. A connection or query error is reported as false, which callers treat
        /// the same as "not present".
        /// </summary>
        public static bool CheckPackageInfoExist(string strDecodeOut)
        { 
            DataSet dsTemp = new DataSet();
            string sErrorMessage = "";
            string sSql = "";

            GeneratorConnectionString();

            sSql = "Select * from inventory where Billcode=@Billcode ";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@Billcode", strDecodeOut ?? "") };

            // GetDataSet clears dsTemp first, so Tables[0] here is the table filled by this
            // SELECT.
            if (GetDataSet(sSql, sConnectionString, parameters, ref dsTemp, ref sErrorMessage))
            {
                return dsTemp.Tables[0].Rows.Count > 0;
            }
            else
                return false;
        }
        
        /// <summary>
        /// Runs one statement without parameters inside a transaction by delegating to the private
        /// overload with an empty parameter array.
        /// </summary>
        public static bool ExecuteSQL(string sSql, string sConnectionString, ref string sErrorMessage)
        {
            return ExecuteSQL(sSql, sConnectionString, new SqlParameter[0], ref sErrorMessage);
        }

        /// <summary>
        /// Opens a fresh connection, runs the command in its own transaction and commits. On any
        /// failure it stores the exception message, shows it in a modal MessageBox and returns
        /// false, so this must run where a dialog can be displayed.
        /// </summary>
        private static bool ExecuteSQL(string sSql, string sConnectionString, SqlParameter[] parameters, ref string sErrorMessage)
        {
            SqlConnection cn = new SqlConnection();
            SqlTransaction tx;
            SqlCommand cmd = new SqlCommand();
            cn.ConnectionString = sConnectionString;

            try
            {
                if (cn.State == ConnectionState.Open)
                    cn.Close();
                cn.Open();
            }
            catch (Exception e2)
            {
                sErrorMessage = e2.Message;
                MessageBox.Show(sErrorMessage);
                return false;
            }

            try
            {
                // The transaction must be attached to the command before ExecuteNonQuery; a
                // command on a connection with a pending transaction but no Transaction set is
                // rejected by SqlClient.
                tx = cn.BeginTransaction();
                cmd.Connection = cn;
                cmd.Transaction = tx;
                cmd.CommandText = sSql;
                // A SqlParameter can belong to only one command's collection, so the same array
                // cannot be passed to a second call without building new parameter objects.
                cmd.Parameters.AddRange(parameters);
                cmd.ExecuteNonQuery();
                tx.Commit();
                cn.Close();
                cn.Dispose();
                cn = null;
                cmd = null;
                return true;
            }
            catch (Exception e2)
            {
                sErrorMessage = e2.Message;
                MessageBox.Show(sErrorMessage);
                cn.Close(); // 关闭连接时回滚未提交的事务
                return false;
            }
        }

        /// <summary>
        /// Runs two statements in one transaction, so either both are committed or neither is.
        /// Unlike the single-statement overload it shows no MessageBox and leaves error reporting
        /// to the caller.
        /// </summary>
        public static bool ExecuteSQL(string sSql1, string sSql2, string sConnectionString, ref string sErrorMessage)
        {
            SqlConnection cn = new SqlConnection();
            SqlTransaction tx;
            SqlCommand cmd = new SqlCommand();
            cn.ConnectionString = sConnectionString;

            try
            {
                if (cn.State == ConnectionState.Open)
                    cn.Close();
                cn.Open();
            }
            catch (Exception e2)
            {
                sErrorMessage = e2.Message;
                // Connection failures report only the exception text, without the SQL.
                return false;
            }

            try
            {
                tx = cn.BeginTransaction();
                cmd.Connection = cn;
                cmd.Transaction = tx;

                cmd.CommandText = sSql1;
                cmd.ExecuteNonQuery();

                cmd.CommandText = sSql2;
                cmd.ExecuteNonQuery();

                tx.Commit();
                cn.Close();
                cn.Dispose();
                cn = null;
                cmd = null;
                return true;

            }
            catch (Exception e2)
            {
                // The error text is sSql1, two spaces, then sSql2 followed directly by the
                // exception message, so the failing statement has to be inferred from the message.
                sErrorMessage = sSql1 + "  " + sSql2 + e2.Message;
                cn.Close(); // 关闭连接时回滚未提交的事务
                return false;
            }
        }
        
        /// <summary>
        /// Parameterless query entry point; delegates with an empty parameter array.
        /// </summary>
        public static bool GetDataSet(string sSql, string sConnectionString, ref DataSet dstemp, ref string sErrorMessage)
        {
            return GetDataSet(sSql, sConnectionString, new SqlParameter[0], ref dstemp, ref sErrorMessage);
        }

        /// <summary>
        /// Fills the caller's DataSet from a SELECT on a new connection and returns false with the
        /// exception text on failure. The caller's DataSet is always emptied first, even when the
        /// connection then fails.
        /// </summary>
        private static bool GetDataSet(string sSql, string sConnectionString, SqlParameter[] parameters, ref DataSet dstemp, ref string sErrorMessage)
        {
            SqlConnection cn = new SqlConnection();
            SqlCommand cmd = new SqlCommand();
            SqlDataAdapter SqlAdp;

            // Clearing first means a failed call never leaves an earlier result in Tables[0] that
            // a caller could mistake for fresh data.
            dstemp.Tables.Clear();
            sErrorMessage = "";

            cn.ConnectionString = sConnectionString;

            try
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }


                cn.Open();
            }
            catch (Exception dbErr)
            {
                sErrorMessage = dbErr.Message;
                return false;
            }

            try
            {
                SqlAdp = new SqlDataAdapter(sSql, cn);
                SqlAdp.SelectCommand.Parameters.AddRange(parameters);
                // Fill creates one table per result set, so a single SELECT puts its rows in
                // Tables[0], and a query with no matches still yields that table with zero rows.
                SqlAdp.Fill(dstemp);
                cn.Close();
                cn.Dispose();
                cn = null;
                return true;
            }
            catch (Exception dbErr)
            {
                sErrorMessage = dbErr.Message;
                return false;
            }
        }
        
        /// <summary>
        /// Checks whether this machine's derived key appears in the Register table. The return
        /// value only says whether the query ran. bRegstatus says whether a row matched, and
        /// sRegCode receives that row's SerialNumber. Example: query succeeds with no match gives
        /// return true and bRegstatus false; connection failure gives return false and bRegstatus
        /// false.
        /// </summary>
        public static bool CheckRegsiterStatus(ref bool bRegstatus, ref string sRegCode, ref string sPCCode, ref string sErrorMessage)
        {
            // The four-character key from GetCustomerInfo is what the UserInfo column is matched
            // against.
            string strInfo = clsComputerInfo.GetCustomerInfo();
            DataSet dstemp = new DataSet();

            string sSql = "select * from Register where UserInfo=@UserInfo ";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@UserInfo", strInfo ?? "") };

            // Uses the string returned by GeneratorConnectionString directly, which also refreshes
            // the shared field.
            if (clsApp.GetDataSet(sSql, GeneratorConnectionString(), parameters, ref dstemp, ref sErrorMessage))
            {
                if (dstemp.Tables[0].Rows.Count > 0)
                {
                    bRegstatus = true;
                    // With several matching rows only the first row's serial number is used.
                    sRegCode = dstemp.Tables[0].Rows[0]["SerialNumber"].ToString();
                    return true;
                }
                else
                {
                    bRegstatus = false;
                    return true;
                }
            }
            else
            {
                bRegstatus = false;
                return false;
            }
        }
        
        /// <summary>
        /// Lets the user pick any file (the filter is "All Files") and returns true when a name was
        /// chosen. Cancelling leaves FileName empty, which produces false with the "Please Select
        /// Excel File!" message.
        /// </summary>
        public static bool OpenExcelFile(ref string sFileName, ref string sErrorMessage)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "All Files|*.*";
                // The dialog result is ignored; the empty-name check below is what detects cancel.
                ofd.ShowDialog();
                sFileName = ofd.FileName;
                if (sFileName.Length > 0)
                {
                    sErrorMessage = "";
                    return true;
                }
                else
                {
                    if (sFileName.Length == 0)
                    {
                        sErrorMessage = "Please Select Excel File!";
                        return false;
                    }
                    else
                    {
                        sErrorMessage = "File Format Error!";
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                sErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same flow as OpenExcelFile, with the filter listing *.btw first; "All Files" remains
        /// selectable, so the extension is not enforced.
        /// </summary>
        public static bool OpenBTWFile(ref string sFileName, ref string sErrorMessage)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Flash Files (*.btw)|*.btw|All Files|*.*";
                ofd.ShowDialog();
                sFileName = ofd.FileName;
                if (sFileName.Length > 0)
                {
                    sErrorMessage = "";
                    return true;
                }
                else
                {
                    if (sFileName.Length == 0)
                    {
                        sErrorMessage = "Please Select BTW File!";
                        return false;
                    }
                    else
                    {
                        sErrorMessage = "File Format Error!";
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                sErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same flow as OpenExcelFile, with *.txt as the first filter entry and a text-file prompt
        /// on cancel.
        /// </summary>
        public static bool OpenTextFile(ref string sFileName, ref string sErrorMessage)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Flash Files (*.txt)|*.txt|All Files|*.*";
                ofd.ShowDialog();
                sFileName = ofd.FileName;
                if (sFileName.Length > 0)
                {
                    sErrorMessage = "";
                    return true;
                }
                else
                {
                    if (sFileName.Length == 0)
                    {
                        sErrorMessage = "Please Select Text File!";
                        return false;
                    }
                    else
                    {
                        sErrorMessage = "File Format Error!";
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                sErrorMessage = e.Message;
                return false;
            }
        }

        public struct ComPortSettings_t
        {
            public int PortNum;

            public int BaudRate;

            public string Parity;

            public int DataBits;

            public int StopBits;
        }

        public struct CameraParameters
        {
            // Camera device's index
            public int DeviceIndex;


            public int FrameRate;

            public int Width;

            public int Height;

            public int Brightness;

            public int Contrast;

            public int Hue;

            public int Saturation;

            public int Sharpness;

            public int Gamma;

            public int ColorEnable;

            public int WhiteBalance;

            public int BacklightCompensation;

            public int Gain;

            public int Exposure;

            public int TrueImage;

            public int GrayImage;
        }

        /// <summary>
        /// Runtime state for the GigE camera SDK alongside its settings. The arrays and IntPtr
        /// handles inside still refer to the same objects when the struct is copied, while the
        /// scalar flags and counters are copied by value.
        /// </summary>
        public struct GigeCameraParas
        {
            /// <summary>
            /// sdk没有使用委托参数保存，会被回收
            /// </summary>
            public MyCamera.cbOutputdelegate cbImage;

            public MyCamera.MV_CC_DEVICE_INFO_LIST m_pDeviceList;

            public DeviceSource.CameraOperator[] m_pOperator;

            public bool m_bDeviceOpen;
            public bool m_bGrabbing;       //连续取像标志

            //一共有几个设备能打开
            public int m_nCanOpenDeviceNum;
            public int m_nDevNum;//设备数量
            public int m_nCurDevIdx;//当前选中的相机索引号
            public int[] m_nFrames; //当前每个相机的帧率
            public bool m_bTimerFlag;
            public bool[] m_bSaveImg;
            public IntPtr[] m_hDisplayHandle;
            public int ContinuesMode;
            public int TriggerMode;

            public float fExposure;
            public float fGain;
            public float fFrameRate;
            public float fGamma;

            public uint iGevSCPD;

            public int FrameWidth;
            public int FrameHeight;
            public int FrameCache;

            //色彩格式
            public GigeColorType tGigeColor;

            public MyCamera.MV_IMAGE_BASIC_INFO m_pImageInfo;
        }

        public struct SerialPortConfig
        {
            public string SerPortName;

            public int SerBaudRate;

            public int SerDataBits;

            public int SerParity;

            public int SerStop;

            public int SerFlowControl;
        }

        public struct ScannerPortConfig
        {
            public int ScanEnable;

            public string ScanPortName;

            public int ScanBaudRate;

            public int ScanDataBits;

            public int ScanParity;

            public int ScanStop;

            public int ScanFlowControl;

            public int ScanStableTime;
        }

        public struct OutputSerialPortConfig
        {
            public string OutputSerialPortName;

            public int OutputSerialBaudRate;

            public int OutputSerialDataBits;

            public int OutputSerialParity;

        }

        public struct WeightParasConfig
        {
            public int WeightEnable;

            public string IDentifier;

            public int IDentifierPos;

            public int WeightLen;

            public string IsReversal;

            public int IntegerBegin;

            public int IntegerEnd;

            public int DecimalsBegin;

            public int DecimalsEnd;

            public int StableSampleCount;

            public float StablePrecision;

            public string StableFormat;

            public int StableTime;

            public int RealTimeWeight;

            public int FixedWeightEnable;

            public float FixedWeightValue;

            public int WeightTrigger;

            public float TriggerPrecision;
        }

        public struct SingalControlPortConfig
        {
            public int SingalControlEnable;

            public string SingalControlPortName;

            public int SingalControlBaudRate;

            public int SingalControlDataBits;

            public int SingalControlParity;

            public int SingalControlStableTime;
        }

        public struct DecodeConfig
        {

            public int ReadDelay;

            public int DecodeTimeout;

            public int MaxNumber;

            public int AutoTrigger;

            public int Code128;

            public int Code39;

            public int Code93;

            public int UPCEAN;


            public int QRCode;

            public int DataMatrix;

        }

        public struct TrackingNoRule
        {
            public int BarWidthEnable;

            public int BarMinWidth;

            public int BarMaxWidth;

            public int BarDigitalEnable;

            public int BarEngCharDigEnable;

            public int BarShelfEnable;
        }

        public struct DataBaseConfig
        {
            public int EnableDB;

            public string ServerIp;

            public string UserName;

            public string Password;

            public string DatabaseName;

            public string TableName;

            public string DeviceNumber;

        }

        public struct AssistantConfig
        {
            /// <summary>
            /// 扫码后自动发送回车
            /// </summary>
            public int AutoEnterKey;

            public int TakePhotoDelay;

            public int PhotoDelayTime;

            public int OutputDelay;

            public int OutputDelayTime;

            public int VolumeDelay;

            public int VolumeDelayTime;

            public int CloseVoice;

            public int ShowPackageInfo;

            public int PrintDebugInfo;

            public int HandleBindOutput;

            public string HandleBindSprt;

            public int UartBindOutput;

            /// <summary>
            /// 用于绑定UART的串口名
            /// </summary>
            public string UartBindSprt;

            public int AppOutput;

            /// <summary>
            /// 应用程序名
            /// </summary>
            public string AppName;

            /// <summary>
            /// 是否启用丢帧检测
            /// </summary>
            public int FrameLossDetect;

            public int FrameLossSlice;

            /// <summary>
            /// 语音名称
            /// </summary>
            public string VoiceName;

        }

        public struct OtherConfig
        {
            /// <summary>
            /// 图像视频窗口显示在最顶端
            /// </summary>
            public int MainFormTopMost;

            /// <summary>
            /// 客户端启动后自动打开摄像头
            /// </summary>
            public int AutoOpenVideo;

            /// <summary>
            /// 开机自动启动许可
            /// </summary>
            public int AutoStartUp;
        }

        public struct PickupConfig
        {
            public int AutoSend;

            public int FocusPush;

            public string WindowTitle;

            public IntPtr BarcodeWin;

            public IntPtr WeightWin;

            public int BarcodeEnter;

            public int WeightEnter;

            public int HintWindow;

            public string HintTitle;

            public int BarWinIdx;

            public int WgtWinIdx;

            // image save
            public string ImagePath;

            public int ImageCategory;

            public int ImageWidth;

            public int ImageHeight;

            public int SaveImage;

            public int ImageWaterMark;

            public int AddDateInName;

            /// <summary>
            /// 检查磁盘空间
            /// </summary>
            public int CheckDisk;

            /// <summary>
            /// 检测运单号合理性
            /// </summary>
            public int CheckTrackingNo;

            public int DiskThreshold;

            public string ImageFormat;

            public string VolumeDevice;

            public long CompressRatio;
        }

        public struct TakePhotoConfig
        {
            public int TakePhotoSync;

            public int TakePhotoByDate;

            public string TakePhotoPath;

            public string TakePhotoVideo;
        }

        public struct CustomerConfig
        {
            public int CustomFlag;
        }

        public struct VolumeConfig
        {
            /// <summary>
            /// 平面定位
            /// </summary>
            public int PlaneX;
            public int PlaneY;
            public int PlaneW;
            public int PlaneH;

            /// <summary>
            /// 长宽高校准系数
            /// </summary>
            public float VolumeLengthCalibrationValue;
            public float VolumeWidthCalibrationValue;
            public float VolumeHeightCalibrationValue;

            public int VolumeDepth;

            public int VolumeColor;

            public int EnableColor;

            /// <summary>
            /// 总是进行尺寸测量
            /// </summary>
            public int AlwaysBox;

            public int RedoUnblankIrReg;

            public int ThinThreshold; //中值滤波后的阈值

            public int LeastHeight;

            public int FixLenOutput;

            public int VolumeRetry;

        }

        public struct UserInfo
        {
            public string UserName;

            public string Password;

            public string SecurityRight;
        }

        /// <summary>
        /// Aggregates every configuration group as nested value types. Assigning a copy of this
        /// struct and editing the copy does not change FrmMain.sysconfig, which is where the
        /// database helpers above read dataBaseCfg.
        /// </summary>
        public struct SystemConfiguration
        {
            public ComPortSettings_t ScaleMainPortSettings;

            public CameraParameters cameraparas;

            public GigeCameraParas gigeParas;

            public SerialPortConfig serialPortCfg;

            public ScannerPortConfig scannerConfig;

            public OutputSerialPortConfig outputPortCfg;

            public WeightParasConfig weightParaCfg;

            public SingalControlPortConfig singalControlPortCfg;

            public DecodeConfig decodeConfig;

            public TrackingNoRule trackingRule;

            public DataBaseConfig dataBaseCfg;

            public AssistantConfig assistantCfg;

            public CustomerConfig customCfg;

            public PickupConfig pickupConfig;

            public TakePhotoConfig takephotoConfig;

            public OtherConfig otherConfig;

            public VolumeConfig volumeConfig;

            public int workMode; //测量方式

            public int cameraType; //相机类型

            public int ShowVendor;
        }

        /// <summary>
        /// Accepts an optional sign followed by digits with an optional point and fraction, or by a
        /// point and digits: "12", "-3." and "+.5" pass, while "", "1e5", "1,000" and " 12" fail. A
        /// null value makes Regex.IsMatch throw.
        /// </summary>
        public static bool IsNumeric(string value)  //判断是不是数值型
        {
            return Regex.IsMatch(value, @"^[+-]?(\d+[.]?\d*|[.]\d+)$");
        }

        /// <summary>
        /// Uses int.Parse with the current culture, so surrounding whitespace and a leading sign
        /// are allowed (" 42 " passes), while "2147483648" fails on overflow and "1.0" fails on
        /// format. The exception text is returned through sErrorMessage.
        /// </summary>
        public static bool IsInt(string value, ref string sErrorMessage) // 判断是不是整形数字
        {
            try
            {
                int.Parse(value);
                return true;
            }
            catch (Exception e)
            {
                sErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// double.Parse accepts exponents and the culture's thousands separator, so "1e5" passes
        /// here though IsNumeric rejects it; null or malformed input returns false with the
        /// exception message.
        /// </summary>
        public static bool IsDouble(string value, ref string sErrorMessage) // 判断是不是双精度数字
        {
            try
            {
                double.Parse(value);
                return true;
            }
            catch (Exception e)
            {
                sErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Pattern check only, with no range limit: "+7" and "007" pass, and so does "99999999999",
        /// which the int.Parse overload rejects.
        /// </summary>
        public static bool IsInt(string value) // 判断是不是整形数字
        {
            return Regex.IsMatch(value, @"^[+-]?\d+$");
        }

        /// <summary>
        /// Same pattern as IsNumeric without the sign, so "-1" fails while "0.5" and ".5" pass.
        /// </summary>
        public static bool IsUnsign(string value)  //判断是不是数值型
        {
            return Regex.IsMatch(value, @"^(\d+[.]?\d*|[.]\d+)$");
        }

        /// <summary>
        /// Instance method, unlike the rest of the class, so it needs a clsApp object; it returns
        /// the chosen path, or an empty string when the dialog is not closed with OK.
        /// </summary>
        public string OpenDialog()
        {
            OpenFileDialog pOpenDialog = new OpenFileDialog();
            // Starts browsing in the current user's Documents folder.
            pOpenDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            pOpenDialog.Filter = "PRN Files (*.PRN)|*.PRN|Text Files (*.TXT)|*.TXT|All Files (*.*)|*.*";

            if (pOpenDialog.ShowDialog() == DialogResult.OK)
            {
                return pOpenDialog.FileName;
            }

            //user cancel
            return "";
        }

        /// <summary>
        /// Any exception is turned into false, and File.Exists itself also returns false for paths
        /// the process cannot access, so false does not prove the file is missing.
        /// </summary>
        public static bool FileExists(string sFileName)
        {
            try
            {
                return File.Exists(sFileName);
            }
            catch
            {
                return false;
            }
        }
    }
}
