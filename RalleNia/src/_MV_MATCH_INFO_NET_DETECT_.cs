/*
 * Holds network transfer statistics for a camera stream, with a reserved block.
 */
using System;
using System.Runtime.InteropServices;

#region 相机信息结构体

internal struct _MV_MATCH_INFO_NET_DETECT_
{
    public UInt64 nReviceDataSize;                // 已接收数据大小  [统计StartGrabbing和StopGrabbing之间的数据量]
    public UInt32 nLostPacketCount;             // 丢失的包数量
    public UInt32 nLostFrameCount;               // 丢帧数量
    /// <summary>
    /// SizeConst inlines exactly five UInt32 values in the native layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public UInt32[] nReserved;                                 // 保留  
}

#endregion
