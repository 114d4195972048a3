using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Volume
{
    public struct TYPackageInfo
    {
        /// <summary>
        /// Fields follow native order, so reordering or resizing any one breaks marshalling of
        /// everything after it.
        /// </summary>
        public Char type;                    /* type of measured package */
        /// <summary>
        /// Pads type out to four entries before the floats begin.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Char[] __rsvd0;
        public float sizeX;                  /* size in X direction */
        public float sizeY;                  /* size in Y direction */
        public float sizeZ;                  /* size in Z direction */
        public float boundingVolume;        /* volume of the measured package */
        public float integeralVolume;       /* volume of the masked */
        public float centerPosX;            /* center position of the measured package */
        public float centerPosY;
        public float posAngle;              /* rotate angle from the center of the window */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Int32[] __rsvd1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] pixelPoints;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] pixelPointsRGB;
    }
}
