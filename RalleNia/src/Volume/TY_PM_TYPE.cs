/*
 * Gives the numeric property IDs handed to CTyVolume's read and write property calls, which pass
 * them as the prop_id argument. Each name carries a value-kind token after ID_PM_ (int, int2,
 * int4, float, float2, float3, float3n, bool). If that token is accurate, it fixes the layout and
 * size of the buffer the caller supplies with the ID.
 */
namespace Volume
{
#pragma warning disable 1591
    public enum TY_PM_TYPE
    {
        ID_PM_int_MIN_AREA = 0x3004_0101,
        ID_PM_int_BG_CNT = 0x3004_0102,
        /// <summary>
        /// Example: taking the int4 token at face value, this ID needs a buffer of four Int32
        /// values, so buflen is 4 × 4 = 16 bytes.
        /// </summary>
        ID_PM_int4_DEPTH_ROI = 0x3004_0103,
        ID_PM_int4_COLOR_ROI = 0x3004_0104,
        ID_PM_int_LEAST_HEIGHT = 0x3004_0105,
        ID_PM_int_PIX_CUT_FOR_PLANE = 0x3004_0106,
        ID_PM_bool_OPTIMIZE_BOX = 0x3004_0107,
        ID_PM_int2_BOX_CUTTING_UPDOWN = 0x3004_0108,
        ID_PM_float_MAX_PLANE_SD = 0x3004_0109,
        ID_PM_float_EDGE_CUTTING_COEF = 0x3004_010A,
        ID_PM_float_MAX_SHRINK_COEF = 0x3004_010B,
        ID_PM_int4_SAFE_RECT = 0x3004_010C,
        ID_PM_bool_MASK_BLACK = 0x3004_010D,
        ID_PM_float3_BOX_FIX = 0x3004_010E,
        ID_PM_float3_IRREG_FIX = 0x3004_010F,
        ID_PM_float3n_XY_FIX_BY_Z = 0x3004_0110,
        ID_PM_bool_USE_MOVE_FIX = 0x3004_0111,
        ID_PM_float2_MOVE_FIX = 0x3004_0112,
        ID_PM_bool_USE_SPEED_FIX = 0x3004_0113,
        ID_PM_float2_SPEED_FIX = 0x3004_0114,
        ID_PM_float_ROTATE_FIX = 0x3004_0115,
        ID_PM_float_BASE_PLANE_OFFSET = 0x3004_0116,
        ID_PM_bool_ONLY_SAFERECT = 0x3004_0117,
        ID_PM_bool_MEASURE_TOTAL = 0x3004_0118,
        ID_PM_int_PROJECTED_BG_Z = 0x3004_0119,
        ID_PM_bool_REDO_UNBLANK_IRREG = 0x3004_011A,
        ID_PM_bool_NEVER_BOX = 0x3004_011B,
        /// <summary>
        /// The values are not a dense range. 0x3004_011C and 0x3004_011D are skipped here, and the
        /// entries below also skip 0x011F and 0x0122, so an ID cannot be computed from an offset.
        /// </summary>
        ID_PM_bool_THIN_OBJ = 0x3004_011E,
        ID_PM_int_THIN_THRED = 0x3004_0120,
        ID_PM_bool_THIN_OBJ_AUTO = 0x3004_0121,
        ID_PM_bool_ALWAYS_BOX = 0x3004_0123,
        // [v0.72] bool, enable returning pixel color of corners, or using color to refine corners
        ID_PM_bool_ENABLE_COLOR = 0x2001_0104,


    }
#pragma warning restore 1591

}
