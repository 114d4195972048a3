using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Volume
{
    /// <summary>
    /// Layout must match the native frame struct, since it is passed by ref to
    /// TYVolumeSystemGetImage.
    /// </summary>
    public struct TY_FRAME_DATA
    {
        /// <summary>
        /// Allocated by the caller and only filled by the library, so the caller frees it after the
        /// image pointers are done with.
        /// </summary>
        public IntPtr userBuffer;         //!< user buffer points to the frame data
                                        //!< It is allocated by user, and filled by TYISP/TYFetchFrame
        public Int32 bufferSize;            //!< user buffer size
        /// <summary>
        /// Only the first validCount entries of image hold data; the rest of the ten slots should
        /// be ignored.
        /// </summary>
        public Int32 validCount;            //!< valid image count. It is "one" for depth ISP, or equal to "frameMode.imageMode.count" for RGBD ISP
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int32[] reserved;
        /// <summary>
        /// Fixed at ten entries to match the native array size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst =10)]
        public TY_IMAGE_DATA[] image;   //!< images array
    }

    public struct TY_IMAGE_DATA
    {
        public UInt64 timestamp;            //!< timestamp on device, unit: us
        public Int32 imageIndex;            //!< index number of the frame
        public Int32 status;                //!< frame status
        public Int32 componentID;           //!< The component where this image is coming from
        public Int32 size;                  //!< data size (in bytes)
        /// <summary>
        /// Points into userBuffer, so it stays valid only while that buffer is alive.
        /// </summary>
        public IntPtr buffer;               //!< image addr
        public Int32 width;                 //!< image width
        public Int32 height;                //!< image height
        public Int32 pixelFormat;           //!< pixel format
        [MarshalAs(UnmanagedType.ByValArray, SizeConst =8)]
        public Int32[] reserved;
    }
}
