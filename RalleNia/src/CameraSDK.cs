/*
 * Declares shared enumerations for camera handling: the camera kind in use, the colour mode of a
 * Gige device, pixel format flag values, input channel bit flags and a set of system metric
 * indices.
 */
using MvCamCtrl.NET;
using System.Timers;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace RalleNia
{
    /// <summary>
    /// 相机类型枚举
    /// </summary>
    public enum CameraType
    {
        Camera_UVC = 0,
        Camera_Gige = 1,
        Camera_None = 2
    };

    /// <summary>
    /// 获取系统参数
    /// </summary>
    public enum GetSystem_Metrics
    {
        SM_CXBORDER = 5,
        SM_CXFULLSCREEN = 16,
        SM_CYFULLSCREEN = 17
    };

    /// <summary>
    /// Gige设备彩色类型,黑白、彩色
    /// </summary>
    public enum GigeColorType
    {
        Gige_Mono = 0,
        Gige_Color = 1
    };

    /// <summary>
    /// 像素格式
    /// </summary>
    public enum MV_FVSP_PIX_TYPE
    {
        MV_GVSP_PIX_MONO = (0x01000000),
        MV_GVSP_PIX_COLOR = (0x02000000)
    };

    /// <summary>
    /// 光电开关认领的通道
    /// </summary>
    public enum SC_INPUT_PINNUM
    {
        /// <summary>
        /// Each channel is a single bit, so channels can be combined with bitwise OR; for example,
        /// X1 | X3 gives 5.
        /// </summary>
        X1 = 1 << 0,
        X2 = 1 << 1,
        X3 = 1 << 2,
        X4 = 1 << 3
    };
}
