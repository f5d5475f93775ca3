/*
 * Holds one device's details as eleven string properties, each reading and writing its own private
 * field with no checks or conversions. Every value starts as null and keeps whatever string the
 * caller stores, including empty or malformed text, so any parsing or validation is up to whoever
 * reads it.
 */
using UnityEngine;

namespace Assets.Plugins.SDKManager
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceInfo
    {
        #region 属性
        private string _netWorkType;

        public string NetWorkType
        {
            get { return _netWorkType; }
            set { _netWorkType = value; }
        }

        private string _macAddress;

        public string MacAddress
        {
            get { return _macAddress; }
            set { _macAddress = value; }
        }

        private string _phoneOperator;

        public string PhoneOperator
        {
            get { return _phoneOperator; }
            set { _phoneOperator = value; }
        }

        private string _iMsi;

        public string IMsi
        {
            get { return _iMsi; }
            set { _iMsi = value; }
        }

        private string _deviceId;

        public string DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        /// <summary>
        /// The resolution is kept as one combined string rather than two numbers, so its format is
        /// whatever the writer chose and readers must split it themselves.
        /// </summary>
        private string _widthAndHeight;

        public string WidthAndHeight
        {
            get { return _widthAndHeight; }
            set { _widthAndHeight = value; }
        }

        /// <summary>
        /// Memory is text as well, so no unit or numeric range is enforced here.
        /// </summary>
        private string _memory;

        public string Memory
        {
            get { return _memory; }
            set { _memory = value; }
        }

        private string _osVersion;

        public string OsVersion
        {
            get { return _osVersion; }
            set { _osVersion = value; }
        }

        private string _phoneBrand;

        public string PhoneBrand
        {
            get { return _phoneBrand; }
            set { _phoneBrand = value; }
        }

        private string _phoneType;

        public string PhoneType
        {
            get { return _phoneType; }
            set { _phoneType = value; }
        }

        private string _osName;

        public string OsName
        {
            get { return _osName; }
            set { _osName = value; }
        }

        #endregion



    }
}
