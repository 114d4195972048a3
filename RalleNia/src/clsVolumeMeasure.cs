/*
 * Declares native entry points in two libraries, MeasureAlgorithmLib3D.dll and dimensionSDK.dll,
 * plus kernel32's SetEnvironmentVariable, and adds SetPath for editing the system Path through
 * SysEnvironment. Every library function is declared with the cdecl convention, and where a bool
 * result is declared it is marshalled as a one-byte value. The runtime loads each library on the
 * first call into it, so the library must be findable on the search path by then.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RalleNia
{
    class clsVolumeMeasure
    {
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        //设备身份校验
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IdentityCheckAPI();
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        //初始化体积算法库
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool InitVolumeSystem();
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        //标定摄像头
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CalibrateVolumeSystem(int RectX, int RectY, int RectW, int RectH, bool reInit);
        /// <summary>
        /// The caller allocates Image, and the array is pinned for the call, so it must be large
        /// enough for whatever the library writes into it.
        /// </summary>
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        //获取体积图像
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetVolumeImage(byte[] Image);
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        //处理体积数据
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ProcessAPI();
        //获取长，单位：毫米
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLengthAPI();
        //获取宽，单位：毫米
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetWidthAPI();
        //获取高，单位：毫米
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetHeightAPI();
        /// <summary>
        /// Position is filled by the native side, and the caller chooses the array's length.
        /// </summary>
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetRectangleSignPoint(int[] Position);
        [DllImport("MeasureAlgorithmLib3D.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool VolumeSystemFinalize();
        //dimensionSDK API
        [DllImport("dimensionSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DimensionSDK_Open();
        [DllImport("dimensionSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool DimensionSDK_CalibrateSystem(int RectX, int RectY, int RectW, int RectH, bool reInit);
        /// <summary>
        /// The struct goes by reference, so the native call can both read and update it; pImage is
        /// a buffer the caller allocates, as with GetVolumeImage.
        /// </summary>
        [DllImport("dimensionSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DimensionSDK_Run(ref DimensionParameters pDimensionParameters, byte[] pImage);
        [DllImport("dimensionSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DimensionSDK_Close();
        [DllImport("dimensionSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DimensionSDK_Reversion(byte[] pReversion);
        [DllImport("dimensionSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool DimensionSDK_GetObjCoordinate(int[] pObjCoordinate); 
        /// <summary>
        /// Changes an environment variable of the current process only.
        /// </summary>
        [DllImport("Kernel32.DLL ", SetLastError = true)]
        public static extern bool SetEnvironmentVariable(string lpName, string lpValue);

        public static void SetPath(string path, string pathValue)
        {
            bool pathIsExist = false;
            // The current Path value is read and shown in a message box before any change is made.
            string strPath = SysEnvironment.GetSysEnvironmentByName("Path");
            MessageBox.Show(strPath);
            // An empty or missing Path is replaced by pathValue followed by ';'.
            if (string.IsNullOrEmpty(strPath))
            {
                SysEnvironment.SetSysEnvironment("Path", pathValue + ";");
                return ;
            }
            else
            {
                string[] aPath = strPath.Split(';');
                foreach (var spath in aPath)
                {
                    // Entries are compared exactly and case-sensitively, so a different letter
                    // case or a trailing backslash counts as a missing entry.
                    if (spath == pathValue)
                    {
                        pathIsExist = true;
                    }
                }

                if (!pathIsExist)
                {
                    // Keeps exactly one ';' before the new entry: "A;B" plus "C" becomes "A;B;C;",
                    // and "A;B;" plus "C" gives the same result.
                    if (strPath.EndsWith(";"))
                        SysEnvironment.SetSysEnvironment("Path", strPath + pathValue + ";");
                    else
                        SysEnvironment.SetSysEnvironment("Path", strPath + ";" + pathValue + ";");
                }

                return ;
            }
        }
    }
}
