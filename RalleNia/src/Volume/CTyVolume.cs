/*
 * Exposes functions of the native PackageMeasure.dll as static stdcall P/Invoke methods that keep
 * no state and each return an int from the native side. Structs passed by ref are marshalled in
 * and copied back out, so the native call fills the caller's TY_FRAME_DATA or TYPackageInfo,
 * including their fixed-size arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace Volume
{
    public class CTyVolume
    {
        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemInit(Boolean grabDepthImage, Boolean grabColorImage);
   
        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemDeinit();
  
        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemGetImage(ref TY_FRAME_DATA out_frame, Int32 timeout_ms);

        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemCalib();

        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemGetVolume(ref TYPackageInfo result);

        /// <summary>
        /// buf must point to unmanaged memory of at least buflen bytes that stays valid for the
        /// whole call; the caller allocates and frees it, for example with Marshal.AllocHGlobal and
        /// Marshal.FreeHGlobal.
        /// </summary>
        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemReadProperty(TY_PM_TYPE prop_id, IntPtr buf, Int32 buflen);

       

        [DllImport("PackageMeasure.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int TYVolumeSystemWriteProperty(TY_PM_TYPE prop_id, IntPtr buf, Int32 buflen);


    }
}
