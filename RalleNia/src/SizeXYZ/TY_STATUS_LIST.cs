namespace SizeXYZ
{
    /// <summary>
    /// Codes run from -1001 to -1021 with no gaps, so a negative return outside that span is not
    /// listed here.
    /// </summary>
    enum TY_STATUS_LIST
    {
        //! 成功
        TY_STATUS_OK = 0,
        //! 错误状态，一般需要重启
        TY_STATUS_ERROR = -1001,
        //! 设备尚未初始化
        TY_STATUS_NOT_INITED = -1002,
        //! 操作未实现
        TY_STATUS_NOT_IMPLEMENTED = -1003,
        //! 不允许的操作，与当前状态不匹配
        TY_STATUS_NOT_PERMITTED = -1004,
        //! 设备访问失败
        TY_STATUS_DEVICE_ERROR = -1005,
        //! 无效的参数
        TY_STATUS_INVALID_PARAMETER = -1006,
        //! 无效的句柄
        TY_STATUS_INVALID_HANDLE = -1007,
        //! 无效的组件
        //! \ingroup TY_COMPONENT_GROUP
        TY_STATUS_INVALID_COMPONENT = -1008,
        //! 无效的特征
        //! \ingroup TY_FEATURE_GROUP
        TY_STATUS_INVALID_FEATURE = -1009,
        //! 类型不匹配
        //! \ingroup TY_FEATURE_GROUP
        TY_STATUS_WRONG_TYPE = -1010,
        //! 大小不匹配
        //! \ingroup TY_FEATURE_GROUP
        TY_STATUS_WRONG_SIZE = -1011,
        //! 内存不足
        TY_STATUS_OUT_OF_MEMORY = -1012,
        //! 值超出范围
        TY_STATUS_OUT_OF_RANGE = -1013,
        //! 操作超时
        TY_STATUS_TIMEOUT = -1014,
        //! 错误的工作模式
        //! \ingroup TY_FEATURE_GROUP
        TY_STATUS_WRONG_MODE = -1015,
        //! 操作执行中
        TY_STATUS_BUSY = -1016,
        //! 设备闲置，需要开启
        TY_STATUS_IDLE = -1017,
        //! 无数据
        TY_STATUS_NO_DATA = -1018,
        //! 无缓存
        TY_STATUS_NO_BUFFER = -1019,
        //! 无空指针
        TY_STATUS_NULL_POINTER = -1020,
        //! 只读特征
        //! \ingroup TY_FEATURE_GROUP
        TY_STATUS_READONLY_FEATURE = -1021,
    }
}
