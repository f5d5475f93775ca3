/*
 * Base for per-platform SDK access classes. The virtual Init, Login, InitEnd and SaveNoticeData do
 * nothing unless a subclass overrides them, while ReLogin only records the retry flag and
 * callback. The two string constants name the Java UnityPlayer class and its currentActivity
 * field, and SDKManager uses them to reach the Android activity.
 */
using UnityEngine;


namespace Assets.Plugins.SDKManager
{
    public class SdkAccessBase
    {
        /// <summary>
        /// This is a separate delegate type from SDKManager.SDKCallback despite the same signature,
        /// so a variable of one cannot be assigned to the other without wrapping.
        /// </summary>
        public delegate void SDKCallback();

        #region 静态属性
        /// <summary>
        /// Unity播放器类
        /// </summary>
        public const string UnityPlayer = "com.unity3d.player.UnityPlayer";

        /// <summary>
        /// 当前活动信息
        /// </summary>
        public const string CurrentActivity = "currentActivity";
        #endregion

        #region 动态属性
        private bool _isReLogin;

        public bool IsReLogin
        {
            get { return _isReLogin; }
            set { _isReLogin = value; }
        }

        private SDKCallback _ReLoginCallback;

        public SDKCallback ReLoginCallback
        {
            get { return _ReLoginCallback; }
            set { _ReLoginCallback = value; }
        }


        #endregion

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// 登陆
        /// </summary>
        public virtual void Login()
        {
        }

        public virtual void InitEnd()
        {
        }

        public virtual void SaveNoticeData(string noticeTime,string noticeContent)
        {
        }

        /// <summary>
        /// 重新登陆
        /// </summary>
        public virtual void ReLogin(SDKCallback loginCallback)
        {
            // Unlike SDKManager.ReLogin, this base version starts no login; it only stores the
            // flag and the callback.
            _isReLogin = true;
            ReLoginCallback = loginCallback;
        }
        #endregion
    }
}
