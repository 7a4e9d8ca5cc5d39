/*
 * Holds process-wide constants and markers as public static fields of one class with no instance
 * state. The EVENT_ values are single-bit masks for reading a printer status word. The is…Changed
 * booleans are one marker per printer setting, all starting false. The SET_OPTION_DEVICE_ values
 * are bit masks for optional interfaces. None of the fields is readonly, so any code can reassign
 * them.
 */
namespace PirnterUtility.Tool
{
    class Config
    {
        /// <summary>
        /// Each event value is a distinct power of two, so several can be ORed into one status word
        /// and tested with AND. For example, a status of 0x00000041 has EVENT_HEADOPEN (0x01) and
        /// EVENT_LABELOUT (0x40) set, while status &amp; EVENT_PAUSE gives 0. EVENT_NONE means no
        /// bit is set.
        /// </summary>
        public static uint EVENT_NONE = 0x00000000;
        public static uint EVENT_HEADOPEN = 0x00000001;
        public static uint EVENT_PAUSE = 0x00000002;
        public static uint EVENT_DEMAND = 0x00000004;
        public static uint EVENT_RIBBONOUT = 0x00000008;
        public static uint EVENT_RIBBONERROR = 0x00000010;
        public static uint EVENT_GAPOUT = 0x00000020;
        public static uint EVENT_LABELOUT = 0x00000040;
        public static uint EVENT_NOTPH = 0x00000080;
        public static uint EVENT_NOCUTTER = 0x00000100;
        public static uint EVENT_NOPEELER = 0x00000200;
        public static uint EVENT_SDNO = 0x00000400;
        public static uint EVENT_CUTTERJAM = 0x00000800;
        public static uint EVENT_SDLOCK = 0x00001000;
        public static uint EVENT_MEM_NOCAPACITY = 0x00002000;
        public static uint EVENT_LABELERROR = 0x00004000;
        public static uint EVENT_POWERERROR = 0x00008000;
        public static uint EVENT_BATLOW = 0x00010000;
        public static uint EVENT_RFID_WRONG = 0x00040000;
        public static uint EVENT_REWINDERFULL = 0x00080000;

        /// <summary>
        /// One marker per setting, each false at start. Because the fields are static, a marker set
        /// anywhere stays set for the rest of the process until some code assigns false again. They
        /// are independent of one another, so changing one never changes another.
        /// </summary>
        public static bool isShiftXChanged = false; // 全局起始点X是否改变
        public static bool isShiftYChanged = false; // 全局起始点Y是否改变
        public static bool isSpeedChanged = false; //速度是否改变
        public static bool isDensityChanged = false; // 浓度是否改变
        public static bool isThermalChanged = false;
        public static bool isLabelTypeChanged = false; // 标签类型是否改变
        public static bool isLabelWidthChanged = false; // 标签宽度
        public static bool isLabelHeightChanged = false; // 标签高度
        public static bool isLayoutHeightChanged = false; // 标签的排版高度
        public static bool isGapDistanceChanged = false; // 间隙间距是否改变
        public static bool isGapOffsetChanged = false; // 间隙偏移是否改变
        public static bool isBlineThicknessChanged = false; // 黑标厚度是否改变
        public static bool isBlineFeedLenChanged = false; //黑标进纸的补偿值
        public static bool isContinueOffsetChanged = false; //连续纸的偏移
        public static bool isDirectionChanged = false; //直接方向是否改变
        public static bool isMirrorChanged = false; //镜像是否改变
        public static bool isReferenceXChanged = false; // 全局参考点X
        public static bool isReferenceYChanged = false; // 全局参考点Y
        public static bool isDrawReverseChanged = false; //反转打印下框发生改变
        public static bool isAfterPrintChanged = false; // 打印后动作改变
        public static bool isOnDemandChanged = false; // 撕离/点击按键打印是否改变
        public static bool isCutNumberChanged = false; //切割次数是否改变
        public static bool isCutActionChanged = false; // 切刀动作是否改变
        public static bool isCutModeChanged = false; // 切刀方式是否改变
        public static bool isBackAfterCutChanged = false; // 切刀后归位是否改变
        public static bool isTypeComChanged = false; // 类型是否改变
        public static bool isCoverCloseAutoFeedComChanged = false;// 关上前盖自动进纸是否改变
        public static bool isReverseSensorChanged = false;// 感应器信号反转是否改变
        public static bool isFeedOffsetChanged = false; //进纸偏移是否改变
        public static bool isReserveBlankLenChanged = false; //保留空白长度
        public static bool isRemoveBlankChanged = false; // 移除标刓空白是否改变
        public static bool isAutoRefLevelChanged = false; // 自动侦测参考位准是否改变
        public static bool isAutoSeeLevelChanged = false; // 自动侦测感应位准是否改变
        public static bool isManRefEmitLevelChanged = false; // 手动参考位准PE是否改变
        public static bool isManSeeEmitLevelChanged = false; // 手动感应位准PE是否改变
        public static bool isManRefReadLevelChanged = false; // 手动参考位准 RLS 是否改变
        public static bool isManSeeReadLevelChanged = false; // 手动感应位准 RLS 是否改变
        public static bool isRibbonSilverTailChanged = false; // 防银尾是否改变
        public static bool isWifiModeChanged = false; // wifi模式是否改变
        public static bool isIPModeChanged = false; // IP模式是否改变
        public static bool isIPAddressChanged = false; // IP地址是否改变
        public static bool isPortNoChanged = false; // 端口号码是否改变
        public static bool isGatewayChanged = false; // Gateway 是否改变
        public static bool isMaskChanged = false; // 子网掩码是否改变
        public static bool isAPSSIDChanged = false; // APSSID是否改变
        public static bool isPwdChanged = false; // 密码是否改变
        public static bool isAuthChanged = false; // 授权方式是否改变
        public static bool isEncrypChanged = false; // 加密方式是否改变
        public static bool isBaudRateComChanged = false;// 频率是否改变
        public static bool isParityComChanged = false; // 奇偶校验是否改变
        public static bool isFlowControlComChanged = false; // 流控是否改变
        public static bool isDatabitsComChanged = false; // 数据位是否改变
        public static bool isStopBitsComChanged = false; // 停止位是否改变
        public static bool isModuleTypeTxtChanged = false; // RFID模块类型是否改变
        public static bool isModuleProtocolTxtChanged = false; // RFID模块协议是否改变
        public static bool isRFOutputPowerComChanged = false; // RF输出功率是否改变
        public static bool isModuleVersionTxtChanged = false; // RFID模块的版本是否改变
        public static bool isModuleNumberTxtChanged = false; // 模块序列号是否改变
        public static bool isRFRegulationsComChanged = false; // RF规则是否改变
        public static bool isTagTypeComChanged = false; // RFID标签类型是否改变
        public static bool isAdaptiveAntennaComChanged = false; // 智能波控是否改变
        public static bool isPositionTagChanged = false; // 合规天线输出智能波控码值是否改变
        public static bool isWriteRetriesComChanged = false; // 写入是否改变
        public static bool isTryEncodingLabelsComChanged = false; // 测试写入标签张数是否改变
        public static bool isVoidPrintSpeedComChanged = false; // 作废打印速度是否改变
        public static bool isLengthOfVoidPrintoutChanged = false; // 作废打印长度是否改变
        public static bool isErrorHandlingComChanged = false; // 错误处理是否改变
        public static bool isReadWriteAfterCutComChanged = false; // 俩切之后读写是否改变
        public static bool isNumOfValidLabelChanged = false; // 有效标签的数量是否改变
        public static bool isNumOfVoidLabelChanged = false; // 空白标签的数量是否改变
        public static bool isShiftRWPositionComChanged = false; // 调整读写位置是否改变
        /// <summary>
        /// Option device bits combine the same way. A device with both Bluetooth and Ethernet reads
        /// 0x0001 | 0x0004 = 0x0005, and 0x0005 &amp; SET_OPTION_DEVICE_WIFI gives 0 for it.
        /// </summary>
        public static uint SET_OPTION_DEVICE_BT = 0x0001;
        public static uint SET_OPTION_DEVICE_WIFI = 0x0002;
        public static uint SET_OPTION_DEVICE_ETH = 0x0004;
    }
}
