/*
 * Declares the interop surface for a native decoder library: P/Invoke entry points in opa2.dll,
 * three kernel32 helpers for timing and debug output, a table of integer property identifiers,
 * bit-flag and setting constants, and a two-int point struct. No logic runs here; callers pass an
 * int handle into the SD_ functions and use the property ids and constants as their arguments.
 * SD_Get and SD_Set exchange values through raw pointers, so callers need an unsafe context and
 * must supply storage of the size the native side writes or reads.
 */
using System.Runtime.InteropServices;

namespace RalleNia
{
    /// <summary>
    /// Holds static members only; nothing here keeps per-instance state, so creating an instance
    /// gives access to nothing extra.
    /// </summary>
    public class clsDecode
    {
        #region DLL functions

        /// <summary>
        /// Every SD_ import here, apart from SD_Create and SD_GetLastError, takes an int Handle as
        /// its first argument. The int return values are passed straight through from the native
        /// side without any translation.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static extern int SD_ComputeAGC(int Handle);

        /// <summary>
        /// This is the only SD_ import that takes no handle and returns an int. CharSet.Auto only
        /// changes how the entry point name is looked up, because none of these SD_ functions take
        /// string parameters.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static extern int SD_Create();

        /// <summary>
        /// Takes the same int handle as the other calls. Any result would have to be read back
        /// afterwards through SD_Get, because this call itself returns nothing but an int.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static extern int SD_Decode(int Handle);

        /// <summary>
        /// Takes the same int handle as the other SD_ calls. Once a handle has been passed here, it
        /// should not be passed to any other SD_ call.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static extern int SD_Destroy(int Handle);

        /// <summary>
        /// Takes no handle, so it can be called even when no handle exists. Its int return comes
        /// straight from the native side.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static extern int SD_GetLastError();

        /// <summary>
        /// Value is an untyped pointer, so the caller picks the storage. For example, an int local
        /// is passed as &amp;i, and a point is passed as &amp;p of tag_SD_STRUCT_POINT. Property
        /// ids from SD_PROP need an explicit (int) cast. If the storage is too small for what the
        /// native side writes, the write runs past the variable into nearby memory.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static unsafe extern int SD_Get(int Handle, int Property, void* Value);

        /// <summary>
        /// Mirrors SD_Get, except the pointed-to value is read by the native side. The storage only
        /// has to stay valid for the length of the call.
        /// </summary>
        [DllImport("opa2.dll", CharSet = CharSet.Auto)]
        public static unsafe extern int SD_Set(int Handle, int Property, void* Value);

        /// <summary>
        /// Writes the current tick count into count and returns false on failure. Elapsed time is
        /// the difference of two readings divided by QueryPerformanceFrequency. For example, 30000
        /// ticks at a frequency of 10000000 gives 0.003 s.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool QueryPerformanceCounter(ref long count);

        /// <summary>
        /// Writes ticks per second into count. Dividing a tick difference by this value turns it
        /// into seconds.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool QueryPerformanceFrequency(ref long count);

        /// <summary>
        /// With CharSet.Auto on Windows, message is marshalled as UTF-16. The text goes to an
        /// attached debugger or debug viewer, not to the console.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        #endregion

        #region Constants

        /// <summary>
        /// Declared as uint because 0x80007007 exceeds int.MaxValue, so it cannot be an int enum
        /// member. Passing it to SD_Get needs unchecked((int)SD_PROP_RESULT_STRING), which gives
        /// -2147454969.
        /// </summary>
        public static uint SD_PROP_RESULT_STRING = 0x80007007; 

        /// <summary>
        /// Each value in this group is a distinct single bit, so several can be combined with | and
        /// tested with &amp;. For example, SD_CONST_C128 | SD_CONST_QR is 0x00004010, and (mask
        /// &amp; SD_CONST_QR) != 0 tests for one of them. These are static fields that are not
        /// readonly, so any code can reassign them.
        /// </summary>
        public static int SD_CONST_CORE                          = 0x00000001;
        public static int SD_CONST_AGC                           = 0x00000002;
        public static int SD_CONST_UPC                           = 0x00000004;
        public static int SD_CONST_AP                            = 0x00000008;
        public static int SD_CONST_C128                          = 0x00000010;
        public static int SD_CONST_C39                           = 0x00000020;
        public static int SD_CONST_CB                            = 0x00000040;
        public static int SD_CONST_PL                            = 0x00000080;
        public static int SD_CONST_DM                            = 0x00000100;
        public static int SD_CONST_I25                           = 0x00000200;
        public static int SD_CONST_MANOP                         = 0x00000400;
        public static int SD_CONST_MC                            = 0x00000800;
        public static int SD_CONST_PDF                           = 0x00001000;
        public static int SD_CONST_PN                            = 0x00002000;
        public static int SD_CONST_QR                            = 0x00004000;
        public static int SD_CONST_RSS                           = 0x00008000;
        public static int SD_CONST_UNOP                          = 0x00010000;
        public static int SD_CONST_JP                            = 0x00020000;
        public static int SD_CONST_C93                           = 0x00040000;
        public static int SD_CONST_AZ                            = 0x00080000;
        public static int SD_CONST_PD                            = 0x00100000;
        public static int SD_CONST_RM                            = 0x00200000;
        public static int SD_CONST_S25                           = 0x00400000;
        public static int SD_CONST_MSIP                          = 0x00800000;
        /// <summary>
        /// Bit 0x01000000 is not assigned in this group; the values jump from 0x00800000 straight
        /// to 0x02000000.
        /// </summary>
        public static int SD_CONST_DP                            = 0x02000000;
        public static int SD_CONST_PHARMA                        = 0x04000000;
        public static int SD_CONST_UPU                           = 0x08000000;
        public static int SD_CONST_C11                           = 0x10000000;
        public static int SD_CONST_CP                            = 0x20000000;
        /// <summary>
        /// 0x40000000 is the highest bit used here. The sign bit 0x80000000 would not fit in a
        /// positive int field.
        /// </summary>
        public static int SD_CONST_SP                            = 0x40000000;

        /// <summary>
        /// As plain integers these equal SD_CONST_DISABLED and SD_CONST_ENABLED, so the two pairs
        /// are interchangeable wherever an int is expected.
        /// </summary>
        public static int SD_CONST_FALSE                         = 0;
        public static int SD_CONST_TRUE                          = 1;

        public static int SD_CONST_DISABLED                      = 0;
        public static int SD_CONST_ENABLED                       = 1;
        /// <summary>
        /// SD_CONST_STRIPPED and SD_CONST_INVERSE_ENABLED share the value 2. Nothing in the number
        /// itself tells them apart; only the property it is passed with does.
        /// </summary>
        public static int SD_CONST_STRIPPED                      = 2;
        public static int SD_CONST_INVERSE_ENABLED               = 2;
        /// <summary>
        /// Together with 1 and 2 above, the values 4 and 8 each occupy a separate bit. As integers
        /// they can be ORed, for example 1 | 4 = 5.
        /// </summary>
        public static int SD_CONST_MICRO_QR_ENABLED              = 4;
        public static int SD_CONST_MICRO_QR_INVERSE_ENABLED      = 8;

        #endregion

        /// <summary>
        /// The underlying type is int, and every value here is at most 0x70007002, so each fits
        /// without overflow when cast with (int) for SD_Get or SD_Set. Members are not listed in
        /// numeric order, so lookups should go by value.
        /// </summary>
        public enum SD_PROP
        {
            SD_PROP_AGC_EXPOSURE_QUALITY                  = 0x40002001,
            SD_PROP_AGC_NEXT_GAIN                         = 0x40002002,
            SD_PROP_CALLBACK_RESULT                       = 0x40003001,
            SD_PROP_CALLBACK_PROGRESS                     = 0x40003002,
            SD_PROP_CALLBACK_TIMER                        = 0x40003003,
            SD_PROP_CALLBACK_STATUS                       = 0x40003004,
            SD_PROP_IMAGE_HEIGHT                          = 0x40004001,
            SD_PROP_IMAGE_LINE_DELTA                      = 0x40004002,
            SD_PROP_IMAGE_MIRRORED                        = 0x40004003,
            SD_PROP_IMAGE_POINTER                         = 0x40004004,
            SD_PROP_IMAGE_RATIO_X                         = 0x40004007,
            SD_PROP_IMAGE_RATIO_Y                         = 0x40004008,
            /// <summary>
            /// Members are listed out of numeric order: this value, 0x40004006, comes after
            /// 0x40004008, and SD_PROP_IMAGE_WIDTH at 0x40004005 follows it.
            /// </summary>
            SD_PROP_IMAGE_TYP_DENSITY                     = 0x40004006,
            SD_PROP_IMAGE_WIDTH                           = 0x40004005,
            SD_PROP_MISC_TAG                              = 0x40005001,
            SD_PROP_MISC_MIN_1D_HEIGHT                    = 0x40005002,
            SD_PROP_MISC_OP_MODE                          = 0x40005003,
            SD_PROP_MISC_ISSUE_IDENTICAL_SYMBOLS          = 0x40005004,
            SD_PROP_MISC_LOW_ASPECT_RATIO                 = 0x40005005,
            SD_PROP_MISC_LOW_CONTRAST_IMPROVEMENTS        = 0x40005006,
            SD_PROP_MISC_MAX_1D_LENGTH                    = 0x40005007,
            SD_PROP_MISC_UNDECODABLE_SYMBOLS              = 0x40005008,
            /// <summary>
            /// Has the same value as SD_PROP_MISC_UNDECODABLE_SYMBOLS. C# allows duplicate enum
            /// values, but ToString or Enum.GetName on 0x40005008 returns only one of the two
            /// names, so log output may show either.
            /// </summary>
            SD_PROP_MISC_UNDECODABLE_SYMBOL               = 0x40005008,
            SD_PROP_MISC_MISENCODED_SYMBOLS               = 0x40005009,
            /// <summary>
            /// The values are hexadecimal, so 0x40005010 directly follows 0x40005009, and
            /// 0x4000500A through 0x4000500F are unused. Adding an id by counting in decimal would
            /// collide with or skip values.
            /// </summary>
            SD_PROP_MISC_SUBREGION_PROCESSING             = 0x40005010,
            SD_PROP_MISC_IMPROVEMENTS                     = 0x40005011,
            SD_PROP_MISC_DYNAMIC_PROCESSING               = 0x40005012,
            SD_PROP_MISC_BLACK_LEVEL                      = 0x40005013,
            SD_PROP_MISC_UNDECODABLE_SYMBOLS_EX           = 0x40005014,
            /// <summary>
            /// 0x40005015 through 0x40005017 are unused between the previous member and this one.
            /// </summary>
            SD_PROP_MISC_ECI_MODE                         = 0x40005018,
            SD_PROP_PROGRESS_CANCEL                       = 0x40006001,
            /// <summary>
            /// This value and SD_PROP_RESULT_CENTER start with 0x7, while their neighbours start
            /// with 0x4. That leading digit is kept exactly as given and should not be altered when
            /// copying ids.
            /// </summary>
            SD_PROP_RESULT_BOUNDS                         = 0x70007001,
            SD_PROP_RESULT_CENTER                         = 0x70007002,
            SD_PROP_RESULT_SYMBOLOGY                      = 0x40007003,
            SD_PROP_RESULT_LENGTH                         = 0x40007004,
            SD_PROP_RESULT_LINKAGE                        = 0x40007005,
            SD_PROP_RESULT_MODIFIER                       = 0x40007006,
            SD_PROP_RESULT_QRPOSITION                     = 0x40007008,
            SD_PROP_RESULT_QRTOTAL                        = 0x40007009,
            SD_PROP_RESULT_QRPARITY                       = 0x40007010,
            SD_PROP_RESULT_QUALITY                        = 0x40007011,
            SD_PROP_RESULT_QUALITY2                       = 0x40007012,
            SD_PROP_RESULT_POSTAL_BARS_ANALYZED           = 0x40007013,
            /// <summary>
            /// Duplicates SD_PROP_RESULT_POSTAL_BARS_ANALYZED at 0x40007013, so name lookup has the
            /// same ambiguity as the other pair sharing a value.
            /// </summary>
            SD_PROP_RESULT_POSTAL_BARS_ANALYSED           = 0x40007013,
            SD_PROP_RESULT_SYMBOLOGY_EX                   = 0x40007014,
            SD_PROP_RESULT_CODABLOCK_CONFLICT             = 0x40007015,
            /// <summary>
            /// 0x40007016 is skipped between SD_PROP_RESULT_CODABLOCK_CONFLICT and this member.
            /// </summary>
            SD_PROP_RESULT_VERIFICATION_LENGTH            = 0x40007017,
            SD_PROP_RESULT_VERIFICATION_GRADE             = 0x40007018,
            SD_PROP_RESULT_MODIFIER_EX                    = 0x40007019,
            SD_PROP_RESULT_2D_MODULESX                    = 0x40007020,
            SD_PROP_RESULT_2D_MODULESY                    = 0x40007021,
            SD_PROP_AZ_ENABLED                            = 0x40011201,
            SD_PROP_CB_ENABLED                            = 0x40010101,
            SD_PROP_CB_CHECKSUM                           = 0x40010102,
            SD_PROP_CB_SHORT_MARGIN                       = 0x40010103,
            SD_PROP_C128_ENABLED                          = 0x40010201,
            SD_PROP_C128_SHORT_MARGIN                     = 0x40010202,
            SD_PROP_CODABLOCK_F_ENABLED                   = 0x40010205,
            SD_PROP_C128_SUPPRESS_CB_CONFLICT             = 0x40010206,
            SD_PROP_C128_PARTIAL                          = 0x40010207,
            SD_PROP_C39_ENABLED                           = 0x40010301,
            SD_PROP_C39_CHECKSUM                          = 0x40010302,
            SD_PROP_C39_FULL_ASCII                        = 0x40010303,
            SD_PROP_C39_SHORT_MARGIN                      = 0x40010304,
            SD_PROP_CODABLOCK_A_ENABLED                   = 0x40010305,
            SD_PROP_C39_SUPPRESS_CB_CONFLICT              = 0x40010306,
            SD_PROP_TRIOPTIC_ENABLED                      = 0x40010307,
            SD_PROP_TRIOPTIC_SHORT_MARGIN                 = 0x40010308,
            SD_PROP_C39_PARTIAL                           = 0x40010309,
            SD_PROP_DM_ENABLED                            = 0x40010401,
            SD_PROP_DM_RECT                               = 0x40010402,
            SD_PROP_DM_MAX_MODULE_COUNT                   = 0x40010403,
            SD_PROP_DM_MAX_MODULE_SIZE                    = 0x40010404,
            SD_PROP_DM_MIN_MODULE_COUNT                   = 0x40010405,
            SD_PROP_DM_MIN_MODULE_SIZE                    = 0x40010406,
            SD_PROP_DM_ORIENTATIONS                       = 0x40010407,
            SD_PROP_DM_SUBREGION_LEFT                     = 0x40010408,
            SD_PROP_DM_SUBREGION_TOP                      = 0x40010409,
            SD_PROP_DM_SUBREGION_WIDTH                    = 0x40010410,
            SD_PROP_DM_SUBREGION_HEIGHT                   = 0x40010411,
            SD_PROP_DM_NON_SQUARE_MODULES                 = 0x40010412,
            SD_PROP_DM_SHIFTED_TILES                      = 0x40010413,
            SD_PROP_DM_LOW_CONTRAST                       = 0x40010414,
            SD_PROP_DM_BINARY_IMPROVEMENTS                = 0x40010415,
            SD_PROP_DM_SYMBOL_SIZE                        = 0x40010416,
            SD_PROP_I25_ENABLED                           = 0x40010501,
            SD_PROP_I25_CHECKSUM                          = 0x40010502,
            SD_PROP_I25_LENGTHS                           = 0x40010503,
            SD_PROP_I25_SHORT_MARGIN                      = 0x40010504,
            SD_PROP_I25_PARTIAL                           = 0x40010505,
            SD_PROP_LINEAR_SUBREGION_LEFT                 = 0x40012001,
            SD_PROP_LINEAR_SUBREGION_TOP                  = 0x40012002,
            SD_PROP_LINEAR_SUBREGION_WIDTH                = 0x40012003,
            SD_PROP_LINEAR_SUBREGION_HEIGHT               = 0x40012004,
            SD_PROP_MC_ENABLED                            = 0x40010601,
            SD_PROP_PDF_ENABLED                           = 0x40010701,
            SD_PROP_MICROPDF_ENABLED                      = 0x40010702,
            SD_PROP_POSTAL_ENABLED                        = 0x40010801,
            SD_PROP_POSTAL_MIN_BAR_COUNT                  = 0x40010802,
            SD_PROP_POSTAL_ORIENTATIONS                   = 0x40010803,
            SD_PROP_POSTAL_MAX_BAR_COUNT                  = 0x40010804,
            SD_PROP_POSTAL_UNDECODABLE_LEFT               = 0x40010805,
            SD_PROP_POSTAL_UNDECODABLE_TOP                = 0x40010806,
            SD_PROP_POSTAL_UNDECODABLE_WIDTH              = 0x40010807,
            SD_PROP_POSTAL_UNDECODABLE_HEIGHT             = 0x40010808,
            SD_PROP_POSTAL_SUBREGION_LEFT                 = 0x40010809,
            SD_PROP_POSTAL_SUBREGION_TOP                  = 0x40010810,
            SD_PROP_POSTAL_SUBREGION_WIDTH                = 0x40010811,
            SD_PROP_POSTAL_SUBREGION_HEIGHT               = 0x40010812,
            SD_PROP_POSTAL_AP_ZERO_FCC                    = 0x40010813,
            SD_PROP_POSTAL_RM_MISC                        = 0x40010814,
            SD_PROP_POSTAL_MISC                           = 0x40010815,
            SD_PROP_QR_ENABLED                            = 0x40010901,
            SD_PROP_QR_NON_SQUARE_MODULES                 = 0x40010902,
            SD_PROP_UPC_ENABLED                           = 0x40011001,
            SD_PROP_UPC_EXPANSION                         = 0x40011002,
            SD_PROP_UPC_SUPPLEMENTALS                     = 0x40011003,
            SD_PROP_UPC_SHORT_MARGIN                      = 0x40011004,
            SD_PROP_C93_ENABLED                           = 0x40011101,
            SD_PROP_C93_SHORT_MARGIN                      = 0x40011102,
            SD_PROP_RSS_ENABLED                           = 0x40011301,
            SD_PROP_CC_ENABLED                            = 0x40011401,
            SD_PROP_S25_2SS_ENABLED                       = 0x40011501,
            SD_PROP_S25_2SS_LENGTHS                       = 0x40011502,
            SD_PROP_S25_3SS_ENABLED                       = 0x40011503,
            SD_PROP_S25_3SS_LENGTHS                       = 0x40011504,
            SD_PROP_MSIP_ENABLED                          = 0x40011601,
            SD_PROP_MSIP_CHECKSUM                         = 0x40011602,
            SD_PROP_PHARMA_ENABLED                        = 0x40011701,
            SD_PROP_PHARMA_MIN_BAR_COUNT                  = 0x40011702,
            SD_PROP_PHARMA_MAX_BAR_COUNT                  = 0x40011703,
            SD_PROP_PHARMA_MIN_VALUE                      = 0x40011704,
            SD_PROP_PHARMA_MAX_VALUE                      = 0x40011705,
            SD_PROP_PHARMA_ORIENTATION                    = 0x40011706,
            SD_PROP_PHARMA_REVERSE                        = 0x40011707,
            SD_PROP_PHARMA_COLOR_BARS                     = 0x40011708,
            SD_PROP_C11_ENABLED                           = 0x40011801,
            SD_PROP_C11_CHECKSUM                          = 0x40011802,
            SD_PROP_M25_ENABLED                           = 0x40011901,
            SD_PROP_M25_CHECKSUM                          = 0x40011902,
            SD_PROP_M25_LENGTHS                           = 0x40011903,
            SD_PROP_TP_ENABLED                            = 0x40012101,
            SD_PROP_NEC25_ENABLED                         = 0x40012201,
            SD_PROP_NEC25_CHECKSUM                        = 0x40012202,
            SD_PROP_NEC25_LENGTHS                         = 0x40012203,
            SD_PROP_OCR_ENABLED                           = 0x40012301,
            /// <summary>
            /// The leading digit here is 5, unlike the 0x4 ids around it. The value has to be
            /// copied exactly.
            /// </summary>
            SD_PROP_OCR_USER_TEMPLATES                    = 0x50012302,
            SD_PROP_OCR_ACTIVE_TEMPLATES                  = 0x40012303,
            SD_PROP_OCR_SINGLE_ROW                        = 0x40012304,
            SD_PROP_OCR_PREFERRED_ORIENTATION             = 0x40012305,
            SD_PROP_OCR_STRIP_CHECKSUMS                   = 0x40012306,
            SD_PROP_VER_LINEAR_ENABLED                    = 0x40012501,
            SD_PROP_VER_LINEAR_GRADE                      = 0x40012502,
            SD_PROP_VER_LINEAR_NUM_SCANS                  = 0x40012503,
            SD_PROP_VER_LINEAR_REF_MIN                    = 0x40012504,
            SD_PROP_VER_LINEAR_REF_MAX                    = 0x40012505,
            SD_PROP_VER_LINEAR_DPI                        = 0x40012506,
            SD_PROP_HK25_ENABLED                          = 0x40012601,
            SD_PROP_HK25_LENGTHS                          = 0x40012602,
            SD_PROP_VER_POSTAL_ENABLED                    = 0x40012701,
            SD_PROP_VER_POSTAL_MAIL_TYPE                  = 0x40012702,
            /// <summary>
            /// The SD_PROP_VERSION ids use the 0x40008 range and start with 0x4, 0x5 or 0x6. The
            /// pointer handed to SD_Get for each one must match whatever the native side writes for
            /// that id.
            /// </summary>
            SD_PROP_VERSION_BUILD                         = 0x40008001,
            SD_PROP_VERSION_COMPONENTS_AUTHORIZED         = 0x40008002,
            SD_PROP_VERSION_COMPONENTS_PRESENT            = 0x40008003,
            SD_PROP_VERSION_CONFIGURATION                 = 0x50008004,
            SD_PROP_VERSION_COPYRIGHTS                    = 0x60008005,
            SD_PROP_VERSION_MAJOR                         = 0x40008006,
            SD_PROP_VERSION_MINOR                         = 0x40008007,
            SD_PROP_VERSION_TRADEMARKS                    = 0x60008008,
            SD_PROP_VERSION_COMMENTS                      = 0x60008009,
            SD_PROP_VERSION_COMPANY_NAME                  = 0x50008010,
            SD_PROP_VERSION_PRODUCT_NAME                  = 0x50008011,
            SD_PROP_VERSION_TIMESTAMP                     = 0x50008012,
            SD_PROP_VERSION_COMPONENTS_AUTHORIZED_EX      = 0x40008013,
            SD_PROP_VERSION_COMPONENTS_PRESENT_EX         = 0x40008014,
            /// <summary>
            /// This id, 0x40010441, falls inside the range of the SD_PROP_DM ids even though it is
            /// listed last.
            /// </summary>
            SD_PROP_HX_ENABLED                            = 0x40010441,
        };

        /// <summary>
        /// Sequential layout keeps X before Y with no reordering. That gives 8 bytes, which is what
        /// a native struct of two consecutive 32-bit ints expects when passed by pointer to SD_Get
        /// or SD_Set.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct tag_SD_STRUCT_POINT
        {
            /// <summary>
            /// Each field is a 32-bit int, so coordinates outside the int range cannot be
            /// represented.
            /// </summary>
            public int X;
            public int Y;
        };         
    }
}
