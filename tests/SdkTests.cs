/*
 * Verifies how the SDK manager turns run mode and platform into native calls, and how callback
 * messages sent to the AppStart object fill its login, update, phone and payment state. Native
 * calls are read from the recorded AndroidJavaObject call list, so an empty list means nothing was
 * sent. The manager is a shared singleton, so the constructor clears the flags and callbacks a
 * previous test may have left.
 */
using com.game.SDK;
using com.game.start;
using UnityEngine;
using Xunit;

public class SdkTests
{
    private readonly SDKManager sdk;

    public SdkTests()
    {
        Host.Begin();
        sdk = SDKManager.instance;
        sdk.isReLogin = false;
        sdk.ReLoginCallback = null;
        sdk.PaySuccess = null;
    }

    [Theory]
    [InlineData(SdkRunMode.RunMode4399, new[] { "InitSDK()", "Login()" })]
    [InlineData(SdkRunMode.RunMode91, new[] { "Init91SDK()", "SDK91Login()" })]
    [InlineData(SdkRunMode.RunModeKr, new[] { "SDK91Login()", "SDK91Login()" })]
    [InlineData(SdkRunMode.RunModeTw, new[] { "Login_tw()" })]
    [InlineData(SdkRunMode.RunModeDeveloper, new string[0])]
    public void InitAndLogin_SendEachRunModesNativeMethods(SdkRunMode mode, string[] calls)
    {
        AppStart.RunMode = mode;

        sdk.SDKInit();
        sdk.SDKLogin();

        Assert.Equal(calls, Host.Calls());
    }

    [Fact]
    public void ReLogin_StoresItsCallbackThenLogsIn_TheLoginCallbackRunsItOnce()
    {
        AppStart.RunMode = SdkRunMode.RunModeTw;
        int runs = 0;

        sdk.ReLogin(() => runs++);

        Assert.Equal(new[] { "Login_tw()" }, Host.Calls());
        Assert.True(sdk.isReLogin);
        GameObject client = Host.StartClient();
        // Only the first login callback runs the stored relogin action and clears isReLogin. The
        // error that follows must not run it again, so runs stays 1.
        client.SendMessage("LoginComplete", "uid,sign,pid,nick,login,face");
        client.SendMessage("LoginError", "again");
        Assert.Equal(1, runs);
        Assert.False(sdk.isReLogin);
    }

    [Fact]
    public void LogsPaymentAndInstall_PassTheirArguments()
    {
        AppStart.RunMode = SdkRunMode.RunModeTw;
        sdk.SDKCreateRoleLog("hero", "7");
        sdk.SDKRoleLevelLog("12", "7");
        sdk.SDKLoginServerLog("7");
        sdk.PayTw("7", 60, "p1", "info");
        AppStart.RunMode = SdkRunMode.RunMode91;
        sdk.SDKCreateRoleLog("hero", "7");
        // In 91 mode PayTw records nothing, so the expected list has no second pay entry.
        sdk.PayTw("7", 60, "p1", "info");
        sdk.InstallApk("/data/game.apk");

        Assert.Equal(new[]
        {
            "CreateRoleLog_tw(hero, 7)", "RoleLevelLog_tw(12, 7)", "LoginServerLog_tw(7)", "PayNew_tw(7, 60, p1, info, False)",
            "CreateRoleLog_91(hero, 7)", "InstallApk(/data/game.apk)",
        }, Host.Calls());
    }

    [Fact]
    public void OnIPhone_CallsGoThroughIosCall_WhoseFailureIsAWarning()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        AppStart.RunMode = SdkRunMode.RunMode4399;

        // On iPhone the call goes through a native library that this process cannot load. The
        // resulting DllNotFoundException is logged as a warning rather than thrown, and no Android
        // call is recorded.
        new SDKManager().SDKInit();

        Assert.Contains("Warning: System.DllNotFoundException", Host.Log);
        Assert.Empty(Host.Calls());
    }

    [Fact]
    public void ElsewhereNothingIsSent()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        AppStart.RunMode = SdkRunMode.RunMode4399;

        // On other platforms neither path is taken: nothing is recorded and no warning is logged.
        new SDKManager().SDKInit();

        Assert.Empty(Host.Calls());
        Assert.DoesNotContain("Warning", Host.Log);
    }

    [Fact]
    public void LoginCallbacks_FillTheLoginResult()
    {
        GameObject client = Host.StartClient();

        // The six comma-separated fields map out of order: the first goes to _platformName, the
        // fourth to _suid and the sixth to _verifyToken.
        client.SendMessage("LoginComplete", "uid,sign,pid,nick,login,face");
        Assert.Equal(1, sdk.loginResult.result);
        Assert.Equal("nick", sdk.loginResult._suid);
        Assert.Equal("face", sdk.loginResult._verifyToken);
        Assert.Equal("uid", sdk.loginResult._platformName);

        // The 91 callback takes suid and token from the first two fields and sets the timestamp to
        // "0".
        client.SendMessage("Login91Success", "a,b,c");
        Assert.Equal("a", sdk.loginResult._suid);
        Assert.Equal("b", sdk.loginResult._verifyToken);
        Assert.Equal("0", sdk.loginResult._timestamp);

        client.SendMessage("LoginError", "e1");
        Assert.Equal(3, sdk.loginResult.result);
        Assert.Equal("登陆错误：e1", sdk.loginResult.msg);

        client.SendMessage("LoginException", "e2");
        Assert.Equal("登陆发生异常：e2", sdk.loginResult.msg);
    }

    [Fact]
    public void TencentLogin_SetsTheQQFieldsAndTheRunModeByPlatform()
    {
        GameObject client = Host.StartClient();

        // The ninth field picks the run mode: 5 gives ShouQ and 6 gives WeiXin, and each login
        // sends the matching profile query.
        client.SendMessage("LoginTencentComplete", "uid,pf,pfkey,openid,openkey,ip,pay,refresh,5");
        Assert.Equal(SdkRunMode.RunModeShouQ, AppStart.RunMode);
        Assert.Equal("openid", sdk.loginResult.openid);
        Assert.Equal("refresh", sdk.loginResult.refreshToken);
        Assert.True(sdk.isLoginSuccess);

        client.SendMessage("LoginTencentComplete", "uid,pf,pfkey,openid,openkey,ip,pay,refresh,6");
        Assert.Equal(SdkRunMode.RunModeWeiXin, AppStart.RunMode);
        Assert.Equal(new[] { "WGQueryQQMyInfo(0)", "WGQueryWXMyInfo(0)" }, Host.Calls());
    }

    [Fact]
    public void UpdateAndPhoneCallbacks_LandInTheManager()
    {
        GameObject client = Host.StartClient();

        client.SendMessage("NotNewVersion", "");
        // Each update callback overwrites updateResult, so only the latest result and message are
        // checked.
        Assert.Equal(1, sdk.updateResult.result);
        client.SendMessage("CancelNormalUpdate", "");
        Assert.Equal(2, sdk.updateResult.result);
        Assert.Equal("用户取消普通更新", sdk.updateResult.msg);
        client.SendMessage("NotSDCard", "");
        Assert.Equal(3, sdk.updateResult.result);
        Assert.Equal("没有SD卡", sdk.updateResult.msg);

        // SDK_Name is static on the class, while network type and operator are kept on the
        // instance.
        client.SendMessage("SetSDKName", "4399");
        client.SendMessage("ReceiveNetWorkType", "4G");
        client.SendMessage("ReceiveOperator", "carrier");
        Assert.Equal("4399", SDKManager.SDK_Name);
        Assert.Equal("4G", sdk.PhoneInfo.netWorkType);
        Assert.Equal("carrier", sdk.PhoneInfo.phoneOperator);
    }

    [Fact]
    public void PaySuccess_RunsOnlyTheCallbackATestSets()
    {
        GameObject client = Host.StartClient();
        // While PaySuccess is null, this message must do nothing. After the callback is set, one
        // message runs it exactly once.
        client.SendMessage("PaySuccess", "");

        int paid = 0;
        sdk.PaySuccess = () => paid++;
        client.SendMessage("PaySuccess", "");

        Assert.Equal(1, paid);
    }
}
