using UnityEngine;

namespace com.game.SDK
{
    /// <summary>
    /// 手机信息
    /// </summary>
    public class PhoneInfo
    {
        /// <summary>
        /// 网络类型
        /// </summary>
        public string netWorkType;
        /// <summary>
        /// mac地址
        /// </summary>
        public string macAddress;
        /// <summary>
        /// 手机运营商
        /// </summary>
        public string phoneOperator;
        /// <summary>
        /// IMSI
        /// </summary>
        public string IMSI;
        /// <summary>
        /// 设备Id
        /// </summary>
        public string deviceID;
        /// <summary>
        /// 分辨率
        /// </summary>
        public string widthAndHeight;
        /// <summary>
        /// 内存
        /// </summary>
        public string memory;
        /// <summary>
        /// 系统版本
        /// </summary>
        public string OSversion;
        /// <summary>
        /// 手机品牌
        /// </summary>
        public string phoneBrand;
        /// <summary>
        /// 整机型号
        /// </summary>
        public string phoneType;
        /// <summary>
        /// 系统名字
        /// </summary>
        public string OSName;
    }
}
