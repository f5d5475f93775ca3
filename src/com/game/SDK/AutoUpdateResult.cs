using UnityEngine;


namespace com.game.SDK
{
    /// <summary>
    /// 自动更新
    /// </summary>
    public class AutoUpdateResult
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public byte result;

        /// <summary>
        /// 信息
        /// </summary>
        public string msg;
    }
}
