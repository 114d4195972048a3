using System;
using System.Runtime.InteropServices;

namespace RalleNia
{
    /// <summary>
    /// Protocol constants and packed structs exchanged with the depth-camera measuring device.
    /// Field order and widths are the wire layout, so reordering or resizing a field shifts every
    /// field after it.
    /// </summary>
    public class clsObjMeasure
    {
        public enum CmdID
        {
            I_CMD_START_CAPTURE = 0x64,            // cmd:Start Capture
            I_CMD_STOP_CAPTURE = 0x65,             // cmd:Stop Capture
            I_CMD_TRIGGER = 0x66,             // cmd:Trigger one calc
            I_CMD_SAVE_CONFIG = 0x67,             // cmd:Save Configure Data
            I_CMD_RESET_CONFIG = 0x68,             // cmd:Reset configure
            I_CMD_REBOOT = 0x69,            // cmd: reboot system
            I_CMD_FETCH_LOG = 0x6A,             // cmd:fetch log
            I_CMD_START_FETCH_DEPTH = 0xC8,             // cmd:start fetch depth
            I_CMD_STOP_FETCH_DEPTH = 0xC9,             // cmd:stop fetch depth
            /// <summary>
            /// 0x3E7 is 999 and 0x3E8 is 1000, which places these outside the 0x64–0x6A and
            /// 0xC8–0xC9 groups.
            /// </summary>
            I_CMD_HEART_BEAT = 0x3E7,             // cmd:heart beat
            I_CMD_USER_DEFINED = 0x3E8              // user defined cmd
        }
        public enum IMAGE_TYPE
        {
            I_IMG_TYPE_DEPTH = 0,
            I_IMG_TYPE_COLOR,
            /// <summary>
            /// Each MAX entry equals the count of real entries before it (2 here) and is not a
            /// valid value itself.
            /// </summary>
            I_IMG_TYPE_TYPE_MAX
        }
        public enum IMAGE_FORMAT
        {
            I_IMG_FORMAT_RAW = 0,
            I_IMG_FORMAT_PNG,
            I_IMG_FORMAT_JPG,
            I_IMG_FORMAT_MAX
        }
        public enum PACKAGE_IMAGE_TYPE
        {
            I_PACKAGE_IMG_DEPTH = 0,
            I_PACKAGE_IMG_COLOR,
            I_PACKAGE_IMG_TYPE_MAX
        }

        public enum PROPERTY_ID
        {
            I_PROPERTY_string_DEV_UID = 10,
            I_PROPERTY_string_DEV_IP = 11,
            I_PROPERTY_string_DEV_NETMASK = 12,
            I_PROPERTY_string_DEV_GATEWAY = 13,
            I_PROPERTY_string_DEV_DNS = 14,
            I_PROPERTY_string_APP_NAME = 20,
            I_PROPERTY_int32_WORK_MODE = 30,
            I_PROPERTY_int32_TRIGGER_MODE = 31,
            I_PROPERTY_USER_DEFINED = 1000,
        };

        /// <summary>
        /// The values are not in ascending order: 1003, 1005 and 1006 come after 1015. A range
        /// check cannot rely on the first and last members.
        /// </summary>
        public enum PROPERTY_ADD_ID
        {
            I_PROPERTY_bool_SEND_DEPTH = 1011,
            I_PROPERTY_bool_SEND_COLOR = 1012,
            I_PROPERTY_int_DEPTH_IMAGE_FORMAT = 1013,
            I_PROPERTY_int_COLOR_IMAGE_FORMAT = 1014,
            I_PROPERTY_bool_RGBD_OPTIMISE = 1015,
            I_PROPERTY_struct_BG_ROI = 1003,
            I_PROPERTY_int_LEAST_HEIGHT = 1005,
            I_PROPERTY_float_PLANE_MAX_SD = 1006
        }

        public enum CMD_START_STOP
        {
            I_CMD_START_FETCH_DATA = 1001,
            I_CMD_STOP_FETCH_DATA = 1002,
            I_CMD_RESET_BG_IMAGE = 1010
        }

        public enum ACTION_ID
        {
            I_ACTION_WRITE_PROPERTY = 0,
            I_ACTION_READ_PROPERTY,
            I_ACTION_CMD,
            I_ACTION_ANSWER
        }

        public enum ERR_ID
        {
            I_ERR_NO_ERROR = 0,
            I_ERR_UNKNOWN_ERROR = -1000,
            I_ERR_NOT_IMPLEMENTED = -1001,
            I_ERR_NOT_READY = -1002,
            I_ERR_DEVICE_ERROR = -1003,
            I_ERR_ACTION_FAILED = -1004,
            I_ERR_CONNECTION_ERROR = -1005,
            I_ERR_INVALID_ACTION = -1006,
            I_ERR_INVALID_PROPERTY = -1007,
            I_ERR_INVALID_CMD = -1008,
            I_ERR_INVALID_CMD_VAL = -1009,
            I_ERR_NO_NEW_FRAME = -1010,
            I_ERR_OUT_OF_MEMORY = -1011,
            /// <summary>
            /// WRONG_MODE and NOT_CAPTURING share -1012. ToString on that value may return either
            /// name, and the two cannot be separate cases in one switch.
            /// </summary>
            I_ERR_WRONG_MODE = -1012,
            I_ERR_NOT_CAPTURING = -1012,
            I_ERR_BUSY = -1013,
            I_ERR_COMPUTE_ERROR = -1014,
            I_ERR_INVALID_PARAM = -1015,
            I_ERR_NO_DATA = -1016,
            I_ERR_PREPARING = -1017,
        }

        public enum PROTOCOL_PACKAGE_TYPE
        {
            PROT_PACK_COMMAND = 0,              // package for calc server
        }

        public enum PROTOCOL_TRANS_DIRECTION
        {
            PROT_TRANS_C2S = 0,                 // transfer direction is Client to Server
            PROT_TRANS_S2C = 1,                 // transfer direction is Server to Client
        };

        public enum PROTOCOL_COMMANDCLASS
        {
            PROT_CC_BASIC_PROPERTY = 0,
            PROT_CC_PM_COMMAND = 0x10,
            PROT_CC_PD_COMMAND = 0x20
        };

        public enum PROTOCOL_COMMANDTYPE
        {
            PROT_CT_REQUEST = 1,
            PROT_CT_RESPONSE,
        };

        public enum PROTOCOL_DATATYPE
        {
            PROT_DT_ROWDATA = 0,
            PROT_DT_BOOL,
            PROT_DT_UINT32,
            PROT_DT_UINT16,
            PROT_DT_UINT8,
            PROT_DT_FLOAT32,
            PROT_DT_DOUBLE32,
            PROT_DT_STRING,
            PROT_DT_DATETIME,
            PROT_DT_XDATA,
            PROT_DT_CONFIG,
            PROT_DT_PACKAGEINFO,
            PROT_DT_PMRECT,
            PROT_DT_IMAGEHEADER,
            PROT_DT_PACKAGEPICKINFO
        };

        public enum I_WORK_MODE_LIST
        {
            I_VAL_WORK_MODE_PREVIEW = 1000,      // work mode preview
            I_VAL_WORK_MODE_SETUP = 1001,      // work mode setup
            I_VAL_WORK_MODE_NORMAL_RUN = 1002,      // work mode normal run
        };

        public enum I_TRIGGER_MODE_LIST
        {
            I_VAL_TRIGGER_MODE_OUTSIDE = 1100,
            I_VAL_TRIGGER_MODE_INTERNAL = 1101,
            I_VAL_TRIGGER_MODE_CONTINUOUS = 1102,
        };
        

        // struct XDATA header
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct XData
        {
            /// <summary>
            /// Pack = 1 with four Int16, one Int32 and one uint gives a 16-byte header with no
            /// padding. target_id is 16-bit, so ids up to 32767 fit; every PROPERTY and CMD id here
            /// does.
            /// </summary>
            public Int16 action_id;          // ACTION code
            public Int16 target_id;          // type or property. each action should has a type id or property id
            public Int16 error_id;           // error code
            public Int16 reserved;           // reserver
            public Int32 uid;                // uid of property or cmd parameter
            public uint length;             // XData data length
        };

        /// <summary>
        /// This struct has no Pack attribute, so default alignment applies. Three padding bytes
        /// follow rgbdOptimize, and the marshalled size is 48 bytes (8 + 1 + 3 + 5×4 + 4×4).
        /// </summary>
        public struct Config
        {
            public Int32 depthFormat;
            public Int32 colorFormat;
            public sbyte rgbdOptimize;
            public Int32 boxL;
            public Int32 boxW;
            public Int32 boxH;
            public Int32 cutH;
            public Int32 floorH;
            public float approxEpsilon;
            public float erodeCoef;
            public float squareThresh;
            public float integerThresh;

            public Config(Int32 depthFormat, Int32 colorFormat, sbyte rgbdOptimize,
                          Int32 boxL, Int32 boxW, Int32 boxH, Int32 cutH, Int32 floorH,
                          float approxEpsilon, float erodeCoef, float squareThresh, float integerThresh)
            {
                this.depthFormat = depthFormat;
                this.colorFormat = colorFormat;
                this.rgbdOptimize = rgbdOptimize;
                this.boxL = boxL;
                this.boxW = boxW;
                this.boxH = boxH;
                this.cutH = cutH;
                this.floorH = floorH;
                this.approxEpsilon = approxEpsilon;
                this.erodeCoef = erodeCoef;
                this.squareThresh = squareThresh;
                this.integerThresh = integerThresh;
            }
        }

        /// <summary>
        /// Packed to 16 bytes: four single bytes, two Int16 and two ints. width and height are
        /// signed 16-bit, so sizes above 32767 do not fit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct ImageHeader
        {
            public byte type;          // IMAGE_TYPE
            public byte format;        // IMAGE_FORMAT
            public byte pixelSize;     // pixel size: raw data: 2 byte pixle; png, jpg: 0 byte pixel
            public byte rsvd0;         // reserve field,
            public Int16 width;         // pic width
            public Int16 height;        // pic height
            public int size;          // total file size
            public int rsvd;          // reserve field
        }

        /// <summary>
        /// Packed to 128 bytes: 32 + 4 + 4 + 1 + 1 + 2 + 13 floats × 4 + 8 ints × 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct ResInfo
        {
            /// <summary>
            /// With CharSet.Ansi each char takes one byte on the wire. When marshalling to native
            /// memory, devID must hold exactly 32 elements and rsvd exactly 8, or the marshaller
            /// throws.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] devID;     // sender id
            public int timestamp;   // calc timestamp
            public int syncID;     // sync id
            public byte imageCount;   // image count in the package
            public byte type;         // image module type
            public Int16 rsvd0;        // reserved
            public float length;       // length of box
            public float width;        // width of box
            public float height;       // height of box
            public float volume;       // volume of box
            public float integeralVolume;       // volume of integral
            public float centerPosX;       // center position x
            public float centerPosY;       // center position y
            public float posAngle;         // position angle(la_jiao)
            public float distanceLeft;      // object to roi left distance
            public float distanceRight;     // object to roi right distance
            public float distanceTop;       // object to roi top distance
            public float distanceBottom;    // object to roi bottom distance
            public float frontSd;           // standard deviation for front edge 
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public int[] rsvd;        // reserved
        }

    }
}
