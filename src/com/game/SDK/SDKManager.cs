/*
 * Routes game-side SDK requests to native code. On Android it calls methods by name on the Unity
 * player activity, on iPhone it calls the linked OC_CallIOS entry point, and elsewhere both routes
 * stay null so every request does nothing. The static instance builds these routes in its
 * constructor, and most methods then choose a native method name from AppStart.RunMode, so a run
 * mode missing from a switch sends nothing. Login data comes back through UpdateLoginInfo or
 * UpdateQQLoginInfo, which fill loginResult, and the second of these then fires LoginCallBack.
 */
using System;
using com.game.start;
using UnityEngine;
using System.Runtime.InteropServices;
using Assets.Plugins.SDKManager;


namespace com.game.SDK
{
	public class SDKManager
	{
        public enum resultState : byte
        {
            wait = 0x00,
            success = 0x01,
            warn = 0x02,
            error = 0x03
        }

        public static string SDK_Name = string.Empty;


        /// <summary>
        /// The signature matches AndroidJavaObject.Call(string, params object[]), so
        /// InitJavaFunction can bind the activity's Call method group directly; any extra arguments
        /// reach the Java method in the same order.
        /// </summary>
        private delegate void CallAndroid(string funname, params object[] args);

        /// <summary>
        /// Same shape as OC_CallIOS and IosCall; iOS arguments travel only as strings, which is why
        /// callers convert numbers before sending them.
        /// </summary>
        private delegate void CallIos(string funname, string[] param = null);
        /// <summary>
        /// Null unless running on Android; each Android branch checks it first, so in the editor or
        /// on other platforms those calls are skipped.
        /// </summary>
        private CallAndroid callAndroid;
        /// <summary>
        /// Null unless running on iPhone; at most one of the two routes is set, because each is
        /// chosen by a different Application.platform value.
        /// </summary>
        private CallIos callIos;

		/// <summary>
		/// Only ReLogin sets this in this class.
		/// </summary>
		public bool isReLogin = false;
        // 是否调用初始化SDK
        public bool isAssiantCreated = false;
        public bool isLoginSuccess = false;

		public delegate void SDKCallback();
		/// <summary>
		/// Stored by ReLogin; this class never invokes it itself.
		/// </summary>
		public SDKCallback ReLoginCallback;
		/// <summary>
		/// Invoked by UpdateQQLoginInfo after it has filled loginResult; when null, nothing is
		/// notified.
		/// </summary>
		public SDKCallback LoginCallBack;
		public SDKCallback LoginFailCallBack;
		public SDKCallback PaySuccess;

        public delegate void SDKTalkMsgCallBack(string msg);
        public SDKTalkMsgCallBack sdkTalkMsgCallBack;

        public string LoginErrorMsg = "";

        /// <summary>
        /// DllImport("__Internal") binds to a function linked into the iOS app itself; this class
        /// reaches it only through IosCall, which callIos points to only on iPhone.
        /// </summary>
        [DllImport("__Internal")]
        public static extern void OC_CallIOS(string funName, string[] param = null);

        /// <summary>
        /// 手机信息
        /// </summary>
        public PhoneInfo PhoneInfo = new PhoneInfo();

        /// <summary>
        /// 自动更新结果
        /// </summary>
        public AutoUpdateResult updateResult = new AutoUpdateResult();

        /// <summary>
        /// 平台登陆结果
        /// </summary>
        public PlatformLoginResult loginResult = new PlatformLoginResult();
      
        /// <summary>
         /// sdk管理类
         /// </summary>
         public static SDKManager instance = new SDKManager();

        /// <summary>
        /// Runs after the field initializers above, so PhoneInfo, updateResult and loginResult
        /// already exist; it only picks the native route and sends no SDK request.
        /// </summary>
        public SDKManager()
        {
            InitJavaFunction();
            InitIosFunction();
        }

		/// <summary>
		/// Sends the SDK initialization request for the current run mode through whichever native
		/// route was set.
		/// </summary>
		public void SDKInit()
		{
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callAndroid("InitSDK");
                        break;
                    case SdkRunMode.RunMode91:
                        callAndroid("Init91SDK");
                        break;
                    case SdkRunMode.RunModeKr:
                        callAndroid("SDK91Login");
                        break;
                    case SdkRunMode.RunModeTw:
                        break;
                }
            }

            // On iPhone, InitIosFunction sets callIos to the static IosCall.
            if (callIos != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callIos("InitSDK");
                        break;
                    case SdkRunMode.RunMode91:
                        callIos("Init91SDK");
                        break;
                    case SdkRunMode.RunModeKr:
                        callIos("SDK91Login");
                        break;
                    case SdkRunMode.RunModeTw:
                        callIos("InitSDK_tw");
                        break;
                    case SdkRunMode.RunModeShouQ:
                    case SdkRunMode.RunModeWeiXin:
                        // The two modes share one case body, and the array is the argument list
                        // OC_CallIOS receives.
                        callIos("InitSDK", new []{"driver"});
                        break;
                }

            }

		}

        /// <summary>
        /// Android only: both strings go to SaveNoticeCondition as two separate arguments, and on
        /// iPhone nothing is sent.
        /// </summary>
        public void SaveNoticeData(string noticeTime, string noticeContent)
        {
            if (callAndroid!=null)
            {
                callAndroid("SaveNoticeCondition", noticeTime, noticeContent);
            }
        }

        /// <summary>
        /// JS 部门安卓填充
        /// </summary>
        private void InitJavaFunction()
        {
            // Looks up the Java UnityPlayer class and reads its static currentActivity field,
            // using the names kept in SdkAccessBase.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(SdkAccessBase.UnityPlayer);
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>(SdkAccessBase.CurrentActivity);

                // Binds the Call method group of this one activity object, so each later
                // callAndroid("Name", args) becomes activity.Call("Name", args) on the activity
                // that existed at construction, a call that returns no value.
                callAndroid = obj_Activity.Call;
            }
        }

        /// <summary>
        /// JS 部门ios填充
        /// </summary>
        private void InitIosFunction()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                callIos = IosCall;
            }
        }

        /// <summary>
        /// Any exception from the native call is logged as a warning and swallowed, so callers
        /// never receive a failure from this method.
        /// </summary>
        public static void IosCall(string funName, string[] param = null)
        {
            try
            {
                OC_CallIOS(funName, param);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
            }
        }

        public void RestartApplication()
		{
            // Android only; on iPhone this method does nothing.
            if (callAndroid != null)
                callAndroid("restartApplication");
		}

        /// <summary>
        /// SDK 语音
        /// </summary>
        public void startTalk()
        {
            // Android only; the request goes to the Java method TestMessage with no arguments.
            if (callAndroid!=null)
            {
                callAndroid("TestMessage");
            }
        }

        /// <summary>
        /// SDK打断语音输出
        /// </summary>
        public void stopTalk()
        {
            if (callAndroid != null)
            {
                // Android only, so on iPhone a talk cannot be stopped through this method.
                callAndroid("stopTalk");
            }
        }

        /// <summary>
        /// SDK 登录
        /// </summary>
		public void SDKLogin()
		{
            if (callAndroid != null)
            {


                // On Android, RunMode91 and RunModeKr both use SDK91Login, the three Tw-family
                // modes share Login_tw, ShouQ uses the same Login name as RunMode4399, and WeiXin
                // uses LoginWeixin; any other mode sends nothing.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callAndroid("Login");
                        break;
                    case SdkRunMode.RunMode91:
                        callAndroid("SDK91Login");
                        break;
                    case SdkRunMode.RunModeKr:
                        callAndroid("SDK91Login");
                        break;
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeTw_istar:
                    case SdkRunMode.RunModeHongKang:
                        callAndroid("Login_tw");
                        break;
                    case SdkRunMode.RunModeShouQ:
                        callAndroid("Login");
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callAndroid("LoginWeixin");
                        break;
                }

            }

            if (callIos != null)
            {
                // The iPhone names match Android except for ShouQ and WeiXin, which use QQLogin
                // and WXLogin here.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callIos("Login");
                        break;
                    case SdkRunMode.RunMode91:
                        callIos("SDK91Login");
                        break;
                    case SdkRunMode.RunModeKr:
                        callIos("SDK91Login");
                        break;
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeTw_istar:
                    case SdkRunMode.RunModeHongKang:
                        callIos("Login_tw");
                        break;
                    case SdkRunMode.RunModeShouQ:
                        callIos("QQLogin");
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callIos("WXLogin");
                        break;
                }
            }

		}

        /// <summary>
        /// SDK 登出
        /// </summary>
        public void SDKLogout()
        {
            // No run-mode check: every mode sends the same logout request, spelled logout on
            // Android and LogOut on iPhone.
            if (callAndroid != null)
            {
                callAndroid("logout");
            }

            if (callIos != null)
            {
                callIos("LogOut");
            }
        }


        /// <summary>
        /// SDK统计登录服务器记录
        /// </summary>
        /// <param name="serverId">服id</param>
        public void SDKLoginServerLog(string serverId)
        {
            // Android only. RunModeKr is listed but sends nothing, and RunModeTw_istar is not
            // listed, so it sends nothing either, even though it shares the Tw branch in SDKLogin.
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callAndroid("LoginServerLog", serverId);
                        break;
                    case SdkRunMode.RunMode91:
                        callAndroid("LoginServerLog_91", serverId);
                        break;
                    case SdkRunMode.RunModeKr:
                        break;
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeHongKang:
                        callAndroid("LoginServerLog_tw", serverId);
                        break;
                }
            }
        }

		public void SDKChangeLoginUser()
		{
            if (callAndroid != null)
            {
                // ShouQ and WeiXin have no separate switch-user method; they rerun the same login
                // calls SDKLogin uses for them.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        // The clear request is sent before Login, so the Java side receives
                        // CleanLoginData first and the login call second.
                        callAndroid("CleanLoginData");
                        callAndroid("Login");
                        break;
                    case SdkRunMode.RunMode91:
                        callAndroid("ChangeLoginUser");
                        break;
                    case SdkRunMode.RunModeKr:
                        break;
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeTw_istar:
                    case SdkRunMode.RunModeHongKang:
                        callAndroid("ChangeLoginUser_tw");
                        break;
                    case SdkRunMode.RunModeShouQ:
							callAndroid("Login");
                        break;
                    case SdkRunMode.RunModeWeiXin:
							callAndroid("LoginWeixin");
                        break;
                }

                
                
            }

            if (callIos != null)
            {
                // On iPhone only RunModeTw of the Tw family is handled, so RunModeTw_istar and
                // RunModeHongKang send nothing here.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callIos("CleanLoginData");
                        callIos("Login");
                        break;
                    case SdkRunMode.RunMode91:
                        callIos("ChangeLoginUser");
                        break;
                    case SdkRunMode.RunModeKr:
                        break;
                    case SdkRunMode.RunModeTw:
                        callIos("ChangeLoginUser_tw");
                        break;
                    case SdkRunMode.RunModeShouQ:
                        callIos("QQLogin");
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callIos("WXLogin");
                        break;
                }
            }
		}

        /// <summary>
        /// 获取SDK平台名字
        /// </summary>
        public static void SDKName()
        {
            // Being static, it cannot use the instance's callAndroid and repeats the activity
            // lookup from InitJavaFunction; the void Call form returns nothing to the caller.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(SdkAccessBase.UnityPlayer);

                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>(SdkAccessBase.CurrentActivity);

                obj_Activity.Call("GetSDKName");
            }
        }

        public void WGQueryMyInfo(int type)
        {
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        // Android receives type as a boxed int.
                        callAndroid("WGQueryQQMyInfo", type);
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callAndroid("WGQueryWXMyInfo", type);
                        break;
                }
            }

            if (callIos != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        // iOS takes only strings, so type + string.Empty converts the number, e.g.
                        // 2 becomes "2".
                        callIos("QQQueryMyInfo", new string[] { type + string.Empty });
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callIos("WXQueryMyInfo", new string[] { type + string.Empty });
                        break;
                }
            }
        }

        /// <summary>
        /// 手Q 微信发送图片
        /// </summary>
        /// <param name="path">图片路径</param>
        public void WGSendToFriendWithPhoto(string path)
        {
            // Only the ShouQ and WeiXin modes act; path is passed unchanged as the single argument
            // on both platforms.
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        callAndroid("WGSendToQQWithPhoto", path);
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callAndroid("WGSendToWXWithPhoto", path);
                        break;
                }
            }

            if (callIos != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        callIos("QQZoneSharePhoto",new string[] { path });
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callIos("WXZoneSharePhoto", new string[] { path });
                        break;
                }
            }
        }


        /// <summary>
        /// 发送给手q
        /// </summary>
        /// <param name="url"></param>
        public void WGSendToFriend(string url)
        {
            // On Android the url goes to the ...WithUrl methods, while on iPhone the same url goes
            // to the ...FriendSharePhoto methods.
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        callAndroid("WGSendToQQWithUrl", url);
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callAndroid("WGSendToWXWithUrl", url);
                        break;
                }
            }

            if (callIos != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        callIos("QQFriendSharePhoto", new string[] { url });
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callIos("WXFriendSharePhoto", new string[] { url });
                        break;
                }
            }
        }

        /// <summary>
        /// 邀请好友
        /// </summary>
        /// <param name="url"></param>
        public void WGInviteFriend(string url)
        {
            if (callAndroid != null)
            {
                // On Android the ShouQ branch sends the same WGSendToQQWithUrl call as
                // WGSendToFriend; only WeiXin has its own invite method.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        callAndroid("WGSendToQQWithUrl", url);
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callAndroid("WGWXInviteFriendWithUrl", url);
                        break;
                }
            }

            if (callIos != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeShouQ:
                        callIos("QQShare", new string[] { url });
                        break;
                    case SdkRunMode.RunModeWeiXin:
                        callIos("QQShare", new string[] { url });
                        break;
                }
            }
        }

        public void SDKActivityOpenLog()
        {
            if (callAndroid != null)
            {
                // Only RunMode4399 sends the log; the empty RunMode91 case behaves like any
                // unlisted mode.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callAndroid("ActivityOpenLog");
                        break;
                    case SdkRunMode.RunMode91:
                        break;
                }
            }
        }

        public void SDKActivityBeforeLoginLog()
        {
            if (callAndroid != null)
            {
                // Same pattern as SDKActivityOpenLog: only RunMode4399 sends anything.
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callAndroid("ActivityBeforeLoginLog");
                        break;
                    case SdkRunMode.RunMode91:
                        break;
                }
            }
        }

        /// <summary>
        /// 创建角色记录
        /// </summary>
        /// <param name="roleName">角色名字</param>
        /// <param name="serverId">所属服务器编号</param>
        public void SDKCreateRoleLog(string roleName, string serverId)
        {
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    // RunMode4399 sends only roleName, so serverId is dropped for that mode.
                    case SdkRunMode.RunMode4399:
                        callAndroid("CreateRoleLog", roleName);
                        break;
                    case SdkRunMode.RunMode91:
                        string[] str1 =new[]{roleName, serverId};
                        // A string[] converts to object[], so it is the params array itself and the
                        // Java side gets the two strings as two arguments.
                        callAndroid("CreateRoleLog_91", str1);
                        break;
                    case SdkRunMode.RunModeKr:
                        break;
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeTw_istar:
                    case SdkRunMode.RunModeHongKang:
                        // Two arguments, the same as the 91 branch.
                        callAndroid("CreateRoleLog_tw", roleName, serverId);
                        break;
                }
            }
        }

		
        /// <summary>
        /// 角色升级记录
        /// </summary>
        /// <param name="roleLevel">角色当前等级</param>
        /// <param name="serverId">服务器编号</param>
		public void SDKRoleLevelLog(string roleLevel, string serverId)
		{
            if (callAndroid != null)
            {
		
                switch (AppStart.RunMode)
                {
                    // As in SDKCreateRoleLog, RunMode4399 receives only roleLevel and serverId is
                    // dropped.
                    case SdkRunMode.RunMode4399:
                        callAndroid("RoleLevelLog", roleLevel);
                        break;
                    case SdkRunMode.RunMode91:

                        string[] str1 = new[] { roleLevel, serverId };
                        // The array is the params array itself, like CreateRoleLog_91.
                        callAndroid("RoleLevelLog_91", str1);
                        break;
                    case SdkRunMode.RunModeKr:
                        break;
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeTw_istar:
                    case SdkRunMode.RunModeHongKang:
                        callAndroid("RoleLevelLog_tw", roleLevel, serverId);
                        break;
                }
            }
		}

        /// <summary>
        /// Facebook 分享
        /// </summary>
        public void FBShare()
        {
            // Android only, in RunModeTw or RunModeHongKang; no arguments are passed with the
            // request.
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunModeTw:
                    case SdkRunMode.RunModeHongKang:
                        callAndroid("FBShare");
                        break;
                }
            }
        }

        /// <summary>
        /// 退出游戏前调用
        /// </summary>
        public void SDKBeforeQuitGame()
        {
            // RunMode4399 and RunMode91 each have their own Java method; other modes send nothing.
            if (callAndroid != null)
            {
                switch (AppStart.RunMode)
                {
                    case SdkRunMode.RunMode4399:
                        callAndroid("SDK4399BeforeQuitGame");
                        break;
                    case SdkRunMode.RunMode91:
                        callAndroid("SDK91BeforeQuitGame");
                        break;
                }
            }
        }

        /// <summary>
        /// 获取网络类型
        /// </summary>
        public void SDKNewWorkType()
        {
            // The void call returns nothing here, so the network type cannot come back through
            // this method's return value.
            if (callAndroid != null)
            {
                callAndroid("getNetWorkType");
            }
        }

        /// <summary>
        /// 获取运营商
        /// </summary>
        public void SDKOperator()
        {
            // Android only, with the same no-return pattern as SDKNewWorkType.
            if (callAndroid != null)
            {
                callAndroid("getOperator");
            }
        }

        /// <summary>
        /// SDK 充值
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="productId"></param>
        /// <param name="money"></param>
        /// <param name="payType"></param>
        public void Pay(string serverId, int productId, int money, string payType)
        {
        }
		
        /// <summary>
        /// SDK 充值
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="productId"></param>
        public void PayTw(string serverId,int money, string productId,string callBackInfo, bool isShowMc = false)
        {
            // The run mode is checked before the platform route, so on iPhone or in the editor
            // these four modes still send nothing because callAndroid is null.
            switch (AppStart.RunMode)
            {
                case SdkRunMode.RunModeTw:
                case SdkRunMode.RunModeTw_istar:
                case SdkRunMode.RunModeHongKang:
                case SdkRunMode.RunModeDeveloper:
                    if (callAndroid != null)
                    {
                        // Arguments reach PayNew_tw in exactly this order, with money boxed as an
                        // int and isShowMc as a bool that defaults to false.
                        callAndroid("PayNew_tw", serverId, money, productId, callBackInfo, isShowMc);
                    }
                    break;
            }
        }
			

        /// <summary>
        /// 获取台湾充值代码
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        private string getTwProductID(int productId)
        {
            switch (productId)
            {
                case (int)KrRechargeProductId.MXQY_PRODUCT_1:
                    return "mxqy_product_1";
                case (int)KrRechargeProductId.MXQY_PRODUCT_2:
                    return "mxqy_product_2";
                case (int)KrRechargeProductId.MXQY_PRODUCT_3:
                    return "mxqy_product_3";
                case (int)KrRechargeProductId.MXQY_PRODUCT_4:
                    return "mxqy_product_4";
                case (int)KrRechargeProductId.MXQY_PRODUCT_5:
                    return "mxqy_product_5";
                case (int)KrRechargeProductId.MXQY_PRODUCT_6:
                    return "mxqy_product_6";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Overwrites all six underscore fields on every call, so omitted parameters reset earlier
        /// values: UpdateLoginInfo("u1", "t1") leaves _platformName "", _timestamp "0", _signStr ""
        /// and _targetServer "". Unlike UpdateQQLoginInfo, it fires no callback and leaves the
        /// other login fields untouched.
        /// </summary>
        public void UpdateLoginInfo(string suid, string verifyToken, string platformName = "", string timestamp = "0", string signStr = "", string targetServer = "")
        {
            loginResult._platformName = platformName;

            loginResult._timestamp = timestamp;

            loginResult._signStr = signStr;

            loginResult._suid = suid;

            loginResult._targetServer = targetServer;

            loginResult._verifyToken = verifyToken;
        }
        /// <summary>
        /// Writes uid into the shared _suid field along with eight other fields; nickName, faceUrl
        /// and _verifyToken keep their earlier values.
        /// </summary>
        public void UpdateQQLoginInfo(string uid, string pf, string pfkey, string openid, string openkey, string ip, string payToken, string refreshToken, string platform)
        {
            Debug.Log("QQLoginInfo");
            loginResult._suid = uid;
            loginResult.pf = pf;
            loginResult.pfKey = pfkey;
            loginResult.openid = openid;
            loginResult.openkey = openkey;
            loginResult.ip = ip;
            loginResult.payToken = payToken;
            loginResult.refreshToken = refreshToken;
            loginResult.platform = platform;
            // The callback runs only after every field is written, so handlers see the updated
            // loginResult.
            if (LoginCallBack != null)
            {
                LoginCallBack();
            }
        }


        /// <summary>
        /// 重新登陆
        /// </summary>
        public void ReLogin(SDKCallback loginCallback)
        {
            // The flag and the callback are stored before SDKLogin sends its request. In an
            // unlisted run mode, or with no native route, SDKLogin sends nothing and only these
            // two values change.
            isReLogin = true;

            ReLoginCallback = loginCallback;

            SDKLogin();
        }

        public void InstallApk(string apkPath)
        {
            // Android only; apkPath is passed as given, with no check that the file exists.
            if (callAndroid != null)
            {
                callAndroid("InstallApk", apkPath);
            }
        }

	}
}
