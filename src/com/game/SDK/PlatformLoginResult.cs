/*
 * Holds the login data SDKManager collects. UpdateLoginInfo writes the underscore fields, and
 * UpdateQQLoginInfo writes _suid and the later fields except nickName and faceUrl. The underscore
 * fields, result and msg start null; the rest start as String.Empty.
 */
using System;

namespace com.game.SDK
{
    /// <summary>
    /// 平台登陆 的 结果
    /// </summary>
    public class PlatformLoginResult
    {

        public byte result;

        public string msg;
        public string _platformName;
        public string _timestamp;
        public string _signStr;
        public string _suid;
        public string _targetServer;
        public string _verifyToken;


        public string pf = String.Empty;
        public string pfKey = String.Empty;
        public string openid = String.Empty;
        public string openkey = String.Empty;
        public string ip = String.Empty;
        public string payToken = String.Empty;
        public string refreshToken = String.Empty;
        public string nickName = String.Empty;
        public string faceUrl = String.Empty;
        public string platform = String.Empty;


    }
}
