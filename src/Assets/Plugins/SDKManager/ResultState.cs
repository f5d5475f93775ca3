using UnityEngine;

namespace Assets.Plugins.SDKManager
{
    /// <summary>
    /// 返回结果状态
    /// </summary>
    public class ResultState
    {
        #region 枚举类型
        /// <summary>
        /// The byte values 0 to 3 match SDKManager.resultState and the byte Result fields, so the
        /// numbers must not be changed on their own.
        /// </summary>
        public enum State : byte
        {
            /// <summary>
            /// 等待
            /// </summary>
            Wait = 0x00,

            /// <summary>
            /// 成功
            /// </summary>
            Success = 0x01,

            /// <summary>
            /// 警告
            /// </summary>
            Warn = 0x02,

            /// <summary>
            /// 错误
            /// </summary>
            Error = 0x03

        }
        #endregion
    }
}
