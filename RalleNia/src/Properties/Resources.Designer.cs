namespace RalleNia.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalleNia.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用该强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 授权失败!;) 的本地化字符串。
        /// </summary>
        internal static string AUTHORIZATION_FAILED {
            get {
                return ResourceManager.GetString("AUTHORIZATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 条码宽度检查：1级以上为优,2-3级一般,4-5级次,6级为废品! 的本地化字符串。
        /// </summary>
        internal static string BARWIDTH_CHECK {
            get {
                return ResourceManager.GetString("BARWIDTH_CHECK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标定失败! 的本地化字符串。
        /// </summary>
        internal static string CALIBRATION_FAILED {
            get {
                return ResourceManager.GetString("CALIBRATION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标定数据格式错误! 的本地化字符串。
        /// </summary>
        internal static string CALIBRATION_FORMAT_FAILED {
            get {
                return ResourceManager.GetString("CALIBRATION_FORMAT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请用标定物矩形沿水平方向移动一周! 的本地化字符串。
        /// </summary>
        internal static string CALIBRATION_HINT {
            get {
                return ResourceManager.GetString("CALIBRATION_HINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 体积测量设备未就绪! 的本地化字符串。
        /// </summary>
        internal static string DEV_NOTREADY {
            get {
                return ResourceManager.GetString("DEV_NOTREADY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备正在采集! 的本地化字符串。
        /// </summary>
        internal static string DEV_RUNNING {
            get {
                return ResourceManager.GetString("DEV_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备正在停止! 的本地化字符串。
        /// </summary>
        internal static string DEV_STOPING {
            get {
                return ResourceManager.GetString("DEV_STOPING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 磁盘容量过低! 的本地化字符串。
        /// </summary>
        internal static string DISK_CAPA_LOW {
            get {
                return ResourceManager.GetString("DISK_CAPA_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 体积设备初始化失败! 的本地化字符串。
        /// </summary>
        internal static string INITVOLUME_FAILED {
            get {
                return ResourceManager.GetString("INITVOLUME_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采集数据魔数不匹配! 的本地化字符串。
        /// </summary>
        internal static string MAGIC_NUMBER_ERROR {
            get {
                return ResourceManager.GetString("MAGIC_NUMBER_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未发现任何设备，请检查电源和USB/网络线缆是否良好! 的本地化字符串。
        /// </summary>
        internal static string NOT_FIND_DEVICE {
            get {
                return ResourceManager.GetString("NOT_FIND_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未发现有效箱号，请检查条码是否出错,拍照分析是否成功,正在重新采集! 的本地化字符串。
        /// </summary>
        internal static string NOT_FIND_PACKAGE_NO {
            get {
                return ResourceManager.GetString("NOT_FIND_PACKAGE_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 摄像机画面没有正对一个物品,采集数据存在错误!  计算数据可能是错误的!  原因可能是:箱子堆放凌乱或者相机竖直空间不足!  由于相机画面中出现空区域,将无法检测箱子结果,可能会使设备重新采集本次数据,造成一个箱子结果在系统有多样数据存在,以最新测量的数据为准,操作成功的重要前提是摄像机画面正对一个物品,其他情况识别的箱子数据可能会产生误差,无法达到理想效果! 的本地化字符串。
        /// </summary>
        internal static string POPUP_HINT {
            get {
                return ResourceManager.GetString("POPUP_HINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存成功! 的本地化字符串。
        /// </summary>
        internal static string SAVE_OK {
            get {
                return ResourceManager.GetString("SAVE_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动 的本地化字符串。
        /// </summary>
        internal static string START_DEV {
            get {
                return ResourceManager.GetString("START_DEV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止 的本地化字符串。
        /// </summary>
        internal static string STOP_DEV {
            get {
                return ResourceManager.GetString("STOP_DEV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 体积未稳定! 的本地化字符串。
        /// </summary>
        internal static string VOLUME_UNREADY {
            get {
                return ResourceManager.GetString("VOLUME_UNREADY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重量设备单位异常! 的本地化字符串。
        /// </summary>
        internal static string WEIGH_UNIT {
            get {
                return ResourceManager.GetString("WEIGH_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无效的质量数据! 的本地化字符串。
        /// </summary>
        internal static string WEIGHT_ABNORMAL {
            get {
                return ResourceManager.GetString("WEIGHT_ABNORMAL", resourceCulture);
            }
        }
    }
}
