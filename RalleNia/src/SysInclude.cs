/*
 * Declares plain value types shared across the program: work modes, business logic variants, scan
 * window field kinds, a box dimension record, a window identity record and a copy data record laid
 * out for native interop.
 */
using System;
using System.Runtime.InteropServices;

namespace RalleNia
{
    /// <summary>
    /// These members have no explicit values, so they number from 0 in order: Mode_Pickup is 0 and
    /// Mode_VolumeMeasure is 4. Inserting a member shifts the values of all later members.
    /// </summary>
    public enum WorkMode
    {
        Mode_Pickup,
        Mode_SignCopy,
        Mode_TakePhoto,
        Mode_PacketTrans,
        Mode_VolumeMeasure
    };

    /// <summary>
    /// 需求中的业务逻辑区分
    /// </summary>
    public enum CustomSystem
    {
        System_Common,  ///<通用系统 
        System_LorsaLio,
        System_DoMain,
        System_IxbeTia,
        System_Evnovio,
    };

    /// <summary>
    /// 扫描界面上控件的类型
    /// </summary>
    public enum WindowType
    {
        Window_Barcode,
        Window_Weight,
        Window_VolumeX,
        Window_VolumeY,
        Window_VolumeZ
    };

    /// <summary>
    /// 体积信息结构体
    /// </summary>
    public struct DimensionParameters
    {
        public int length;
        public int width;
        public int height;
    };

    /// <summary>
    /// 识别出来的窗口
    /// </summary>
    public struct WindowInfo
    {
        public IntPtr hWnd;
        public string szWindowName;
        public string szClassName;
    };

    /// <summary>
    /// Structs default to sequential layout, so this field order is the order used when marshaling.
    /// lpData is passed as a pointer to an ANSI, null-terminated string.
    /// </summary>
    public struct CopyDataStruct
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    };
}
