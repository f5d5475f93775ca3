/*
 * Runs the whole client start-up against the in-process resource server and checks the outcome on
 * disk, in the log, in the recorded native calls and in the loading view's labels. Find and Text
 * look up widgets under the fixed loading-view path. Before the view is built, Find returns null
 * and Text throws, so tests wait on Find first. Scenarios cover a fresh download, resuming a
 * partial patch, version ordering, a missing patch, a stopped server, carrier-network
 * confirmation, a newer APK, a forced test update and the chest buttons.
 */
using System;
using System.IO;
using System.Linq;
using com.game.module;
using com.game.start;
using UnityEngine;
using Xunit;

public class UpdateTests
{
    /// <summary>
    /// This is the unpacked code bundle's path relative to the persistent folder; the file exists
    /// only if the asset update ran.
    /// </summary>
    private const string Code = "Code/Assembly-CSharp.assetbundle";

    public UpdateTests()
    {
        Host.Begin();
    }

    private static GameObject Find(GameObject client, string path)
    {
        Transform found = client.transform.Find(Host.View + path);
        return found == null ? null : found.gameObject;
    }

    private static string Text(GameObject client, string path)
    {
        return Find(client, path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void StartUp_InitsAndOpensTheUpdateScreenWithTheLanguageWords()
    {
        GameObject client = Host.StartClient();

        // Waiting for the button label ensures the loading view exists before its contents are
        // checked.
        Assert.True(Host.RunUntil(() => Find(client, "Bottom/button/label") != null));

        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("zalsazo", AppStart.LanguageMode);
        // In the default run mode no SDK init or login is sent, only the three phone queries.
        Assert.Equal(new[] { "getNetWorkType()", "getOperator()", "GetSDKName()" }, Host.Calls());
        Assert.Same(client.transform.Find("uiroot(Clone)/viewtree").gameObject, ViewTree.go);
        Assert.Equal("下载", Text(client, "Bottom/button/label"));
        Assert.True(Find(client, "Background/background1").activeSelf);
        Assert.False(Find(client, "Background/background2").activeSelf);
        Assert.False(Find(client, "Background/background3").activeSelf);
        Assert.Equal("WaitingLogoRalbeza", Find(client, "Background/gamelogo").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void StartUp_In4399Mode_InitsAndLogsInOnce()
    {
        AppStart.RunMode = SdkRunMode.RunMode4399;
        Host.StartClient();

        Host.RunFrames(1);

        // In 4399 mode the init, a pre-login log and the login come first, all within one frame,
        // ahead of the same three phone queries.
        Assert.Equal(new[] { "InitSDK()", "ActivityBeforeLoginLog()", "Login()", "getNetWorkType()", "getOperator()", "GetSDKName()" },
            Host.Calls());
    }

    [Fact]
    public void FreshStart_DownloadsUnpacksAndStartsTheMainCode_SecondStartFindsNothingNew()
    {
        GameObject client = Host.StartClient();

        Assert.True(Host.RunUntil(Host.MainStarted));

        Assert.Contains("GameJoySDK started", Host.Log);
        Assert.True(File.Exists(Path.Combine(Host.Persistent, Code)));
        // The downloaded patch zip is removed after unpacking, and the server's version file is
        // kept locally under the gardavex name.
        Assert.False(File.Exists(Path.Combine(Host.Persistent, "v100_v101.zip")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Host.ServerFolder, ResourceServer.VersionFile)),
            File.ReadAllBytes(Path.Combine(Host.Persistent, "Version_gardavex.assetbundle")));
        Assert.StartsWith("进度：", Text(client, "Bottom/LoadingInfo/percent"));
        Assert.StartsWith("更新大小：", Text(client, "Bottom/LoadingInfo/asset_size"));

        // The second start reuses the persistent folder. Log still holds the first start's line,
        // so three parts after splitting means two starts.
        UnityEngine.Object.Destroy(client);
        int requests = Host.Requests().Length;
        Host.StartClient();

        Assert.True(Host.RunUntil(() => Host.Log.Split("com.game.Main started").Length == 3));
        // Only requests made after the count taken above are checked, and none of them may fetch a
        // zip.
        Assert.DoesNotContain(Host.Requests().Skip(requests), r => r.Contains(".zip"));
    }

    [Fact]
    public void CutOffDownload_ResumesFromItsBytes()
    {
        byte[] patch = File.ReadAllBytes(Path.Combine(Host.ServerFolder, ResourceServer.AndroidRoot, "1_0_1/v100_v101.zip"));
        int half = patch.Length / 2;
        // A half-length file in place of the patch makes the client ask only for the rest: for a
        // 1000-byte zip the range would be bytes=500-.
        File.WriteAllBytes(Path.Combine(Host.Persistent, "v100_v101.zip"), patch.Take(half).ToArray());
        Host.StartClient();

        Assert.True(Host.RunUntil(Host.MainStarted));
        Assert.Contains(Host.Requests(), r => r.EndsWith("v100_v101.zip bytes=" + half + "-"));
    }

    [Fact]
    public void AssetVersionWithALongerNumber_IsNewer()
    {
        // The local version is 1.0.9 and the server's is 1.0.10. A text comparison would rank
        // 1.0.9 higher, so the marker appears only if the parts compare as numbers.
        File.WriteAllText(Path.Combine(Host.Persistent, "Version_gardavex.assetbundle"), "apk:1.0.0\r\nasset:1.0.9");
        ResourceServer.WritePatch(Host.ServerFolder, "1.0.9", "1.0.10", "marker.txt", new byte[] { 42 });
        File.WriteAllText(Path.Combine(Host.ServerFolder, ResourceServer.VersionFile), "apk:1.0.0\r\nasset:1.0.10");
        Host.StartClient();

        Assert.True(Host.RunUntil(() => AppStart.UpdateFinished));
        Assert.True(File.Exists(Path.Combine(Host.Persistent, "marker.txt")));
    }

    [Fact]
    public void MissingPatch_ShowsDownloadFail()
    {
        // Deleting the only patch makes the download fail, so the view shows the failure text and
        // progress stays at 0%.
        File.Delete(Path.Combine(Host.ServerFolder, ResourceServer.AndroidRoot, "1_0_1/v100_v101.zip"));
        GameObject client = Host.StartClient();

        Assert.True(Host.RunUntil(() => Find(client, "Bottom/LoadingInfo/loadinglabel") != null
            && Text(client, "Bottom/LoadingInfo/loadinglabel") == "下载失败，请检查网络"));
        Assert.EndsWith("0%", Text(client, "Bottom/LoadingInfo/percent"));
    }

    [Fact]
    public void ServerDown_ShowsServerFailAndStillFinishes()
    {
        // StopServer leaves the server null, and the next test's Begin restarts it.
        Host.StopServer();
        GameObject client = Host.StartClient();

        Assert.True(Host.RunUntil(() => AppStart.UpdateFinished));
        Assert.Equal("服务器访问失败", Text(client, "Bottom/LoadingInfo/asset_size"));
        Assert.False(File.Exists(Path.Combine(Host.Persistent, Code)));
    }

    [Fact]
    public void CarrierNetwork_WaitsForTheButtonClick()
    {
        // On carrier data the client waits: nothing is downloaded over 30 frames until the button
        // gets OnClick, which hides it and starts the update.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        GameObject client = Host.StartClient();

        Assert.True(Host.RunUntil(() => Find(client, "Bottom/LoadingInfo/loadinglabel") != null
            && Text(client, "Bottom/LoadingInfo/loadinglabel") == "当前不是WiFi网络，点击按钮开始下载"));
        Host.RunFrames(30);
        Assert.False(File.Exists(Path.Combine(Host.Persistent, Code)));
        GameObject button = Find(client, "Bottom/button");
        Assert.True(button.activeSelf);

        button.SendMessage("OnClick");

        Assert.False(button.activeSelf);
        Assert.True(Host.RunUntil(Host.MainStarted));
    }

    [Fact]
    public void NewerApk_ShowsTheButton_ClickDownloadsAndInstallsIt()
    {
        string android = Path.Combine(Host.ServerFolder, ResourceServer.AndroidRoot);
        // A higher apk number in the server version file switches the client to the install path
        // instead of the asset patch.
        File.WriteAllText(Path.Combine(Host.ServerFolder, ResourceServer.VersionFile),
            "apk:1.0.1\r\nasset:1.0.1\r\nurl:http://tw-cdn.example/mxqy_pellador/mxqym/tw/Android/game.apk\r\nname:game.apk");
        File.WriteAllBytes(Path.Combine(android, "game.apk"), new byte[10000]);
        GameObject client = Host.StartClient();

        Assert.True(Host.RunUntil(() => Find(client, "Bottom/button") != null && Find(client, "Bottom/button").activeSelf));
        Assert.Equal("有新的客户端版本", Text(client, "Bottom/LoadingInfo/asset_size"));

        // The click downloads the apk into the persistent folder and asks the native side to
        // install it. The next frame shows the install label, and the main code never starts.
        Find(client, "Bottom/button").SendMessage("OnClick");

        string apk = Host.Persistent + "/game.apk";
        Assert.True(Host.RunUntil(() => Host.Calls().Contains("InstallApk(" + apk + ")")));
        Assert.Equal(10000, new FileInfo(apk).Length);
        Host.RunFrames(1);
        Assert.Equal("安装", Text(client, "Bottom/button/label"));
        Assert.True(Find(client, "Bottom/button").activeSelf);
        Assert.False(Host.MainStarted());
    }

    [Fact]
    public void TestAssetUpdate_RunsTheUpdateToTheGivenVersionAndQuits()
    {
        GameObject client = Host.StartClient();
        Assert.True(Host.RunUntil(Host.MainStarted));
        ResourceServer.WritePatch(Host.ServerFolder, "1.0.1", "1.0.2", "marker.txt", new byte[] { 42 });

        // This is called after the main code is running. It applies the patch up to 1.0.2 and then
        // quits, which sets hasQuit.
        client.GetComponent<AppStart>().TestAssetUpdate("1.0.2");

        Assert.True(Host.RunUntil(() => Application.hasQuit));
        Assert.True(File.Exists(Path.Combine(Host.Persistent, "marker.txt")));
    }

    [Fact]
    public void ChestButtons_SetTheModelState()
    {
        GameObject client = Host.StartClient();
        Assert.True(Host.RunUntil(() => Find(client, "Model") != null && Find(client, "Model").activeSelf));
        // GetComponentInChildren also searches Model itself, so the Animator may sit on Model or
        // on a descendant.
        Animator model = Find(client, "Model").GetComponentInChildren<Animator>();

        Find(client, "Buttons/LeftChestBtn").SendMessage("OnPress", true);
        Assert.Equal(3, model.GetInteger("State"));
        Find(client, "Buttons/RightChestBtn").SendMessage("OnPress", true);
        Assert.Equal(4, model.GetInteger("State"));
        Find(client, "Buttons/RightChestBtn").SendMessage("OnPress", false);
        Assert.Equal(0, model.GetInteger("State"));
    }
}
