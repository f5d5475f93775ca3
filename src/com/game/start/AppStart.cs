/// <summary>
/// SDK启动
/// </summary>

using UnityEngine;
using System.Collections;
using Assets.Plugins;
using System;
using System.Security.Cryptography;
using System.Reflection;
using System.Collections.Generic;
using com.game.SDK;
namespace com.game.start
{
    /// <summary>
    /// Bootstrap component: Start runs the client update, which calls APP_Start to load the game
    /// code from a bundle and attach com.game.Main. Its one-string methods write SDK results into
    /// SDKManager.instance.
    /// </summary>
    public class AppStart : MonoBehaviour {
        #region test
        /// <summary>
        /// Picks which SDK init branch runs and which language code is used; LoginTencentComplete
        /// later overwrites it.
        /// </summary>
        public static SdkRunMode RunMode = SdkRunMode.RunModeTw_gardavex;

        public const string GoogleKr = "google_KR";
        public const string NstoreKr = "Nstore_KR";
        public const string TstoreKr = "Tstore_KR";

        public const string InmobiPlatform = "inmobi_mycard_tw";
        public const string GooglePlayPlatform = "google_play";

        public const string Inmobi75AppId = "38c65f1d8390479eb6b338fb21905ba4";

        public static string LanguageMode = string.Empty;

        public static string ClientAssetVersion = string.Empty;
        public static string ClientApkVersion = string.Empty;
        public static string ServerAssetVersion = string.Empty;
        public static string ServerApkVersion = string.Empty;

        public static string PlantformChannel = string.Empty;

        private bool hasShowChoosePlat;

        /// <summary>
        /// Stays null until LoadMain loads the code bundle; other components look up types by name
        /// in it.
        /// </summary>
        public static Assembly MainAssembly;
        #endregion
        /// <summary>
        /// While false, Update lets the Android back key quit the app.
        /// </summary>
        public static bool UpdateFinished;

        /// <summary>
        /// Relative name, turned into a local path by ClientUpdate.GetLocalAssetBundlePath in
        /// LoadMain.
        /// </summary>
        public static readonly string codeLibFileName = "Code/Assembly-CSharp.assetbundle";
        private static AppStart _instance;

        public static AppStart Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Sets the shared Instance; it stays null until Awake runs, and the last AppStart to wake
        /// replaces any earlier one.
        /// </summary>
        private void Awake() {
            _instance = this;
        }

        private void Update()
        {
            if (!UpdateFinished)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // In Unity, Escape is the Android back button; this check runs only on Android
                    // and only before the update finishes.
                    if (Input.GetKeyDown(KeyCode.Escape))//返回退出键
                    {
                        Application.Quit();
                    }
                }
            }
        }

        void Start()
		{
            InitSDK();            
        }

        private void OnGUI()
        {
        }

        /// <summary>
        /// Calling this after Start runs InitSDK again, which starts a second ClientStart coroutine
        /// and repeats the SDK calls.
        /// </summary>
        private void SetTestPlatform(SdkRunMode runMode)
        {
            hasShowChoosePlat = true;
            RunMode = runMode;
            InitSDK();
        }

        private void InitSDK()
        {
            Debug.Log("start: StartCoroutine(APPStart());"+RunMode);

            LinkedList<int> link=new LinkedList<int>();
            string str = typeof(XMLParser).ToString();

            // Caps rendering at 30 frames per second and keeps the screen from dimming while the
            // game runs.
            Application.targetFrameRate = 30;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Begins the update coroutine with APP_Start as its completion callback; the SDK steps
            // below run while it is still in progress.
            StartCoroutine(ClientUpdate.ClientStart(gameObject, APP_Start, false));

            // Only the 4399 and 91 modes call SDKInit; every other mode, including the default,
            // skips straight to SDKInitEnd.
            switch (RunMode)
            {
                case SdkRunMode.RunMode4399:
                    SDKManager.instance.SDKInit();
                    break;
                case SdkRunMode.RunModeUC:
                    break;
                case SdkRunMode.RunMode91:
                    SDKManager.instance.SDKInit();
                    break;
                case SdkRunMode.RunModeKr:

                    break;
                case SdkRunMode.RunModeKakao:

                    break;
            }

            // Runs for every mode; in 91 mode SDK91InitSucceed also calls SDKInitEnd when its
            // "normal" callback arrives, so the login steps can run twice.
            SDKInitEnd();
            LanguageMode = GetCurrentLanguageMode(RunMode);
        }

        static void ApplicationPlaymodeStateChangedCallBack()
        {

        }

        //加载客户端更新内容，为测试时加载资源服务器上的最新客户端内容
        public void TestAssetUpdate(string version)
        {
            ClientUpdate.ServerAssetVersionForTest = version;
            StartCoroutine(ClientUpdate.TestAssetUpdate(gameObject, EndTestAssetUpdate));
        }

        private void EndTestAssetUpdate()
        {
            Application.Quit();
        }

        /// <summary>
        /// Completion callback handed to ClientStart; it only starts the code-loading coroutine.
        /// </summary>
        public void APP_Start()
        {
            StartCoroutine(LoadMain());
        }

        /// <summary>
        /// Loads the code bundle, strips its wrapper bytes, loads them as an assembly and attaches
        /// com.game.Main and GameJoySDK to this object.
        /// </summary>
        public IEnumerator LoadMain()
        {
            string codeAssetPath = ClientUpdate.GetLocalAssetBundlePath(codeLibFileName);

            WWW www = new WWW(codeAssetPath);
            yield return www;

            // A null error means the download succeeded; any other value goes to the else branch,
            // which logs and frees the request.
            if (www.error == null)
            {
                AssetBundle bundle = www.assetBundle;
                TextAsset txt = bundle.mainAsset as TextAsset;


                Debug.Log("txt size:" + txt.bytes.Length);

                try
                {
                    byte[] temp = GetBytes(txt);

                    Assembly assembly = Assembly.Load(temp);

                    // Set before AddComponent, because an added component's Awake runs inside
                    // AddComponent and may already look up types here.
                    MainAssembly = assembly;

                   Debug.Log("load main: assembly == null " + (assembly == null));

                    // Assembly.GetType returns null when no type has this full name.
                    Type type = assembly.GetType("com.game.Main");

                   Component com = gameObject.AddComponent(type);

                    Debug.Log("gameObject.AddComponent(type) main == null " + (com == null));

                    Type gameJoy = assembly.GetType("GameJoySDK");
                    Component gameJoyCom = gameObject.AddComponent(gameJoy);
                    Debug.Log("gameObject.AddComponent(type) gameJoyCom == null " + (gameJoyCom == null));
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception" + e);
                }
                finally
                {
                    // Unload(true) also destroys the TextAsset, which is fine here because its
                    // bytes were copied and the assembly loaded before this runs.
                    bundle.Unload(true);
                    www.Dispose();
                }
            }
            else
            {
                www.Dispose();
                Debug.LogError("脚本文件加载错误");
            }
        }

        /// <summary>
        /// Drops a fixed 24-byte header and 8-byte trailer and returns the middle bytes. For
        /// example, 1000 input bytes give 968 bytes, copied from offsets 24 to 991. The trailer is
        /// discarded, not checked. Input shorter than 32 bytes gives a negative array size, which
        /// throws.
        /// </summary>
        public byte[] GetBytes(TextAsset text)
        {
            int headerLenth = 24;
            int endMD5Length = 8;


            byte[] temp = new byte[text.bytes.Length - headerLenth - endMD5Length];
            Array.Copy(text.bytes, headerLenth, temp, 0, temp.Length);

            return temp;
        }

        //android方法开始
      /// <summary>
      /// Android  更新成功直接进入游戏
      /// </summary>
      /// <param name="msg"></param>
        public void NotNewVersion(string msg)//没有新版本
        {
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.success;
        }
        /// <summary>
        /// Android  没有sd卡的情况
        /// </summary>
        /// <param name="msg"></param>
        public void NotSDCard(string msg)//没有sd卡
        {
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.updateResult.msg = "没有SD卡";
        }
        /// <summary>
        /// Records the error and then quits, because a refused forced update ends the session.
        /// </summary>
        public void CancelForceUpdate(string msg)//用户取消强制更新
        {
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.updateResult.msg = "用户取消强制更新,退出游戏";
            Application.Quit();
        }
        public void CancelNormalUpdate(string msg)//用户取消普通更新
        {
            // A refused normal update is only a warning, so the game goes on.
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.warn;
            SDKManager.instance.updateResult.msg = "用户取消普通更新";
        }
        public void CheckVersionFailure(string msg)//检查新版本失败
        {
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.warn;
            SDKManager.instance.updateResult.msg = "新版本检测失败";
        }
        public void NetWorkError(string msg)//网络连接错误
        {
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.updateResult.msg = "网络链接错误";
        }
        public void SsjjsyException(string msg)//程序异常
        {
            SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.updateResult.msg = "更新发生异常";
        }
        //android方法结束


        //android方法开始
        public void LoginComplete(string msg)//登陆成功
        {
            string[] temp = msg.Split(new char[] { ',' });
            //msg=uid,sign,pid,nickname,loginname,faceurl
            SDKManager.instance.UpdateLoginInfo(temp[3], temp[5], temp[0], temp[1], temp[2], temp[4]);
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.success;

            // The flag is cleared before the callback, so each pending relogin gets one callback;
            // every login outcome except cancel does the same.
            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }
        public void LoginError(string errmsg)//登陆失败
        {      
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.loginResult.msg = "登陆错误：" + errmsg;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }

        /// <summary>
        /// Cancelling writes no login result, so loginResult keeps whatever it held before.
        /// </summary>
        public void LoginCancel(string msg)//登陆取消
        {

        }

        public void SetSDKName(string msg)//SDK传回名称
        {
            SDKManager.SDK_Name = msg;
        }

        public void LoginException(string msg)//登陆异常
        {
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.loginResult.msg = "登陆发生异常：" + msg;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }

        public void ReceiveNetWorkType(string content)//Android获取网络类型（3/4）
        {
            SDKManager.instance.PhoneInfo.netWorkType = content;
        }

        public void ReceiveOperator(string content)//Android获取运营商
        {
            SDKManager.instance.PhoneInfo.phoneOperator = content;
        }        
        //android方法结束

        private void SDK91InitSucceed(string msg)
        {          
            if (msg == "normal")
            {
                SDKInitEnd();
                SDKManager.instance.updateResult.result = (byte)SDKManager.resultState.success;
            }
            else if (msg == "force_close")
            {
                QuitGame();
            }
        }
        private void Login91Success(string msg)
        {
            string[] temp = msg.Split(new char[] { ',' });
            // Needs at least three comma fields; the remaining arguments are "0" and two empty
            // strings.
            SDKManager.instance.UpdateLoginInfo(temp[0], temp[1], temp[2], "0", string.Empty, string.Empty);
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.success;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }
        private void Login91Fail(string msg)
        {
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.loginResult.msg = "登陆发生错误：" + msg;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }
        private void Login91Cancel(string msg)
        {

        }
        private void Login91GuestSuccess(string msg)
        {
            string[] temp = msg.Split(new char[] { ',' });
            // Field 1 fills both the second and third arguments, so two comma fields are enough.
            SDKManager.instance.UpdateLoginInfo(temp[0], temp[1], temp[1], "0", string.Empty, string.Empty);
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.success;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }
        private void Login91GuestFail(string msg)
        {
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.error;
            SDKManager.instance.loginResult.msg = "登陆发生错误：" + msg;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }
        }
        private void Login91GuestCancel(string msg)
        {

        }
        public void QuitGame()
        {
            Application.Quit();
        }
        /// <summary>
        /// Runs after SDK init. It logs first, then starts login, then asks for the network type,
        /// the operator and the SDK name, in that order.
        /// </summary>
        public void SDKInitEnd()//sdk初始化完成后执行的方法
        {

            SDKManager.instance.SDKActivityBeforeLoginLog();//runtime log
            SDKManager.instance.SDKLogin();
            SDKManager.instance.SDKNewWorkType();
            SDKManager.instance.SDKOperator();
            SDKManager.SDKName();
        }

        #region Official SDK Call back

        /// <summary>
        /// Maps the run mode to a language code. Developer and Tw give "tw", Tw_gardavex gives
        /// "zalsazo", Kr gives "kr", and 4399, 91 and every unlisted mode give "zh". With the
        /// default RunMode the result is "zalsazo".
        /// </summary>
        private string GetCurrentLanguageMode(SdkRunMode runMode)
        {
            switch (runMode)
            {
                case SdkRunMode.RunModeDeveloper:
                case SdkRunMode.RunModeTw:
                    return "tw";
                case SdkRunMode.RunModeTw_gardavex:
                    return "zalsazo";
                case SdkRunMode.RunMode4399:
                    return "zh";
                case SdkRunMode.RunMode91:
                    return "zh";
                case SdkRunMode.RunModeKr:
                    return "kr";
                default:
                    return "zh";
            }

        }

        public void SetPictureUrl(string info)
        {
            SDKManager.instance.loginResult.faceUrl = info;
        }

        public void SetNickName(string name)
        {
            SDKManager.instance.loginResult.nickName = name;
        }

        private void message(string str)
        {
            Debug.Log("talk:==================================" + str);
        }
        //android方法开始
        public void LoginTencentComplete(string msg)//登陆成功
        {
            string[] temp = msg.Split(new char[] { ',' });
            SDKManager.instance.UpdateQQLoginInfo(temp[0], temp[1], temp[2], temp[3], temp[4], temp[5], temp[6], temp[7], temp[8]);
            SDKManager.instance.loginResult.result = (byte)SDKManager.resultState.success;

            if (SDKManager.instance.isReLogin)
            {
                SDKManager.instance.isReLogin = false;
                SDKManager.instance.ReLoginCallback();
            }

            // Reads the platform after UpdateQQLoginInfo has run: "5" selects ShouQ and anything
            // else WeiXin. LanguageMode is not recomputed for the new mode.
            if (SDKManager.instance.loginResult.platform == "5")
            {
                RunMode = SdkRunMode.RunModeShouQ;
            }
            else
            {
                RunMode = SdkRunMode.RunModeWeiXin;
            }

            SDKManager.instance.isLoginSuccess = true;
            SDKManager.instance.WGQueryMyInfo(0);
        }

        /// <summary>
        /// Runs the pay handler only if one is set, so a payment with no handler does nothing; the
        /// message is ignored.
        /// </summary>
        public void PaySuccess(string msg)
        {
            if (SDKManager.instance.PaySuccess != null)
            {
                SDKManager.instance.PaySuccess();
            }
        }
        /// <summary>
        /// Unlike the other login failures, this leaves loginResult and the relogin flag untouched
        /// and only hands the message to LoginFailCallBack.
        /// </summary>
        public void LoginTencentFail(string msg)//登陆失败
        {
            SDKManager.instance.LoginErrorMsg = msg;
            if (SDKManager.instance.LoginFailCallBack != null)
            {
                SDKManager.instance.LoginFailCallBack();
            }
        }
        #endregion

    }
}
