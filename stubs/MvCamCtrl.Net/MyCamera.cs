// Stand-in for the industrial (GigE) camera SDK MvCamCtrl.Net, which no registry serves.
// It holds only the types that clsApp.GigeCameraParas keeps as fields; no camera is driven.
using System;

namespace MvCamCtrl.NET
{
    public class MyCamera
    {
        public delegate void cbOutputdelegate(IntPtr pData, IntPtr pFrameInfo, IntPtr pUser);

        public struct MV_CC_DEVICE_INFO_LIST
        {
        }

        public struct MV_IMAGE_BASIC_INFO
        {
        }
    }
}

namespace DeviceSource
{
    public class CameraOperator
    {
    }
}
