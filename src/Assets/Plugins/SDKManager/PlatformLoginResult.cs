/*
 * Carries a platform login outcome as properties: a byte Result, a message, and the platform name,
 * timestamp, signature string, suid, target server and verify token. Each property only wraps its
 * private field; the strings start null and Result starts at 0. SDKManager's loginResult resolves
 * to the same-named class in com.game.SDK instead, because a type in the enclosing namespace is
 * found before one imported by a using directive.
 */
using UnityEngine;

namespace Assets.Plugins.SDKManager
{
    public class PlatformLoginResult
    {
        #region 属性
        private byte _result;
        /// <summary>
        /// 结果
        /// </summary>
        public byte Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private string _msg;

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        private string _plantformName;

        public string PlantformName
        {
            get { return _plantformName; }
            set { _plantformName = value; }
        }

        private string _timeStamp;

        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        private string _signStr;

        public string SignStr
        {
            get { return _signStr; }
            set { _signStr = value; }
        }

        private string _suid;

        public string Suid
        {
            get { return _suid; }
            set { _suid = value; }
        }

        private string _targetServer;

        public string TargetServer
        {
            get { return _targetServer; }
            set { _targetServer = value; }
        }

        private string _verifyToken;

        public string VerifyToken
        {
            get { return _verifyToken; }
            set { _verifyToken = value; }
        } 

        #endregion




        
    }
}
