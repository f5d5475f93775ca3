/*
 * Runs the client's startup update as Unity coroutines. It first loads the font, common atlas,
 * language text, logo and update view from asset bundles, taking each from persistent storage when
 * a copy exists there and from streaming assets otherwise. It then compares the version files
 * found in persistent storage, in streaming assets and on the server. On Android a newer server
 * APK halts startup and offers the new client. A newer asset version instead downloads one zip
 * patch on a background thread through ThreadDownloadPoint, unpacks it into persistent storage and
 * saves the server version file. The steps share static state: NetWorkState, isUpdate,
 * threadDownload and the patch paths, so only one update flow should run at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using com.game;
using com.game.manager;
using com.game.module;
using com.game.SDK;
using com.game.start;
using UnityEngine;

namespace Assets.Plugins
{
	public class ClientUpdate
	{
		/// <summary>
		/// Persistent storage as a file URL for WWW; GetLocalAssetBundlePath uses it when a bundle
		/// exists on disk there.
		/// </summary>
		public static readonly string persistentDataPath = "file:///" + Application.persistentDataPath + "/";

		public static readonly string assetListFileName = "AssetsList.assetbundle";

		public static readonly string loaclAssetVersionFile = "AssetsList.txt";

		public static readonly string versionFileName = "Version.assetbundle";

		public static readonly string versionTestFileName = "VersionTest.assetbundle";

		public static readonly string fontAssetFileName = "UI/Font/SimHei.assetbundle";

		public static readonly string commonAssetFileName = "UI/Common/common.assetbundle";

		public static readonly string language = "Xml/zh.assetbundle";

		public static readonly string fileExtension = ".assetbundle";

		public static readonly string logoUrl = "UI/WaitingLogo/WaitingLogo.assetbundle";

		/// <summary>
		/// Remote zip path built in CheckAssetsUpdate and read by GetTotalPatchSize and
		/// UpdateAsset.
		/// </summary>
		private static string updatePatchUrl;

		/// <summary>
		/// On-disk target of the patch download; GetLastDownLoadSize measures it for resume display
		/// and OnUpdateAssetFinish unpacks and deletes it.
		/// </summary>
		private static string localPatchUrl;

		/// <summary>
		/// Cleared at the start and end of CheckAssetsUpdate.
		/// </summary>
		private static readonly Dictionary<string, AssetFileDes> currentAssetFiles = new Dictionary<string, AssetFileDes>();

		public static List<AssetFileDes> downLoadList = new List<AssetFileDes>();

		/// <summary>
		/// True while a download thread is active; the waiting loops in CheckAssetsUpdate and
		/// DownLoadApk poll it each frame, and the finish callbacks clear it.
		/// </summary>
		private static bool isUpdate;

		public static bool updateInit = false;

		public static bool updateFinish = false;

		/// <summary>
		/// Cached in ClientStart; OnUpdateAssetFinish unpacks the patch into this directory.
		/// </summary>
		private static string persistentPath;

		private static ThreadDownloadPoint threadDownload;

		private AssetBundle commonAssetBundle;

		private AssetBundle fontAssetBundle;

		/// <summary>
		/// Set at the end of CheckAssetsUpdate and returned by apkVersion.
		/// </summary>
		private static string _apkVersion;

		private static string _localApkPath;

		/// <summary>
		/// Third field of the server version file when present; used as the APK download address
		/// and by OpenURL.
		/// </summary>
		private static string _openURL;

		private static string _serverApkName;

		/// <summary>
		/// When not empty, replaces the server's asset version in the update comparison.
		/// </summary>
		public static string ServerAssetVersionForTest;

		/// <summary>
		/// Update flow state: 1 waits for any network, 2 waits for the player to confirm a download
		/// over mobile data, 3 allows the download, and 0 means a new APK is required, so the
		/// button acts on it.
		/// </summary>
		private static int NetWorkState = 1;

		/// <summary>
		/// Platform folder name placed in server paths; any platform except iPhone uses the Android
		/// folder.
		/// </summary>
		private static string root
		{
			get
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					return "Android";
				}
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return "IOS";
				}
				return "Android";
			}
		}

		public static string dataPathURL
		{
			get
			{
				// On Android streamingAssetsPath is already a URL inside the package, so the file
				// scheme prefix is added only on other platforms.
				return (Application.platform != RuntimePlatform.Android) ? ("file:///" + Application.streamingAssetsPath + "/") : (Application.streamingAssetsPath + "/");
			}
		}

		public static string serverURL
		{
			// The platform is tested first, then the run mode, then a marker file beside
			// persistent storage, so the run mode only matters on Android and other players.
			get
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return "http://res-cdn.example/mxqym/IOS/";
				}
				if (Application.platform == RuntimePlatform.WindowsPlayer)
				{
					return "http://172.16.10.139/download/mobile/Windows/";
				}
				if (Application.platform == RuntimePlatform.WindowsEditor)
				{
					return "http://172.16.10.139/download/mobile/Android/";
				}
				if (Application.platform == RuntimePlatform.OSXEditor)
				{
					return "http://172.16.10.139/download/mobile/Ios/";
				}
				if (AppStart.RunMode == SdkRunMode.RunModeTw || AppStart.RunMode == SdkRunMode.RunModeTw_gardavex || AppStart.RunMode == SdkRunMode.RunModeHongKang)
				{
					return "http://tw-cdn.example/mxqy_pellador/mxqym/tw/";
				}
				if (Application.platform == RuntimePlatform.Android && File.Exists(Application.persistentDataPath + "/../MxqyUpdateTest4399.xml"))
				{
					return "http://res-cdn.example/mxqym/qq/";
				}
				return "http://image.example/";
			}
		}

		public static int totalSize
		{
			get;
			private set;
		}

		public static int downedSize
		{
			get;
			private set;
		}

		public static string OpenURL
		{
			// Under the Tw run mode the server-supplied address is returned even when null; other
			// modes fall back to a fixed address when none was supplied.
			get
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return "http://sy-cdn.example/mobile";
				}
				if (Application.platform == RuntimePlatform.WindowsPlayer)
				{
					return "http://172.16.10.139/download/mobile";
				}
				if (Application.platform == RuntimePlatform.WindowsEditor)
				{
					return "http://172.16.10.139/download/mobile";
				}
				if (AppStart.RunMode == SdkRunMode.RunModeTw)
				{
					return _openURL;
				}
				if (_openURL != null)
				{
					return _openURL;
				}
				return "http://sy-cdn.example/mobile";
			}
		}

		/// <summary>
		/// Builds the update screen, then hands off to CheckAssetsUpdate. With init false it keeps
		/// gameObject across scene loads and instantiates the UI root under it; with init true that
		/// root must already exist. The font and common bundles stay loaded until the view is
		/// shown. The coroutine stops without starting the update check if the font, common,
		/// language or view bundle fails to load.
		/// </summary>
		public static IEnumerator ClientStart(GameObject gameObject, UpdateFinish call, bool init = false)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			persistentPath = Application.persistentDataPath;
			if (!init)
			{
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				AddChild(gameObject, (GameObject)Resources.Load("zh_CN/prefab/ui/UIRoot"), -30f);
			}
			// ViewTree and Viewport share the same node, which the update view is parented to
			// below.
			ViewTree.go = gameObject.transform.Find("uiroot(Clone)/viewtree").gameObject;
			Viewport.go = gameObject.transform.Find("uiroot(Clone)/viewtree").gameObject;
			updateInit = true;
			string fontPath = GetLocalAssetBundlePath(fontAssetFileName);
			WWW fontAsset = new WWW(fontPath);
			Debug.Log("获取本地字体文件");
			yield return fontAsset;
			if (fontAsset.error != null)
			{
				Debug.LogError("获取本地字体文件失败");
				fontAsset.Dispose();
				yield break;
			}
			AssetBundle font = fontAsset.assetBundle;
			string commonPath = GetLocalAssetBundlePath(commonAssetFileName);
			WWW commonAsset = new WWW(commonPath);
			yield return commonAsset;
			if (commonAsset.error != null)
			{
				Debug.LogError("获取本地common图集失败");
				commonAsset.Dispose();
				yield break;
			}
			AssetBundle commom = commonAsset.assetBundle;
			string languagePath = GetLocalAssetBundlePath(language);
			WWW languageAsset = new WWW(languagePath);
			yield return languageAsset;
			if (languageAsset.error != null)
			{
				Debug.LogError("获取语言文件失败:" + languagePath);
				languageAsset.Dispose();
				yield break;
			}
			TextAsset words = languageAsset.assetBundle.mainAsset as TextAsset;
			LanguageManager.SetUp(words.text);
			words = null;
			// Unloading with true frees the text asset too, which is safe because LanguageManager
			// already received the text.
			languageAsset.assetBundle.Unload(true);
			languageAsset.Dispose();
			string logoPath = GetLocalAssetBundlePath(logoUrl);
			WWW logoAsset = new WWW(logoPath);
			yield return logoAsset;
			UIAtlas logoAtals = (logoAsset.assetBundle.Load("WaitingLogo", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
			UpdateView view = UpdateView.Instance;
			string updateViewPath = GetLocalAssetBundlePath(view.url);
			WWW updateView = new WWW(updateViewPath);
			yield return updateView;
			// Any startup Logo object is destroyed before the view error check, so it is removed
			// even when the view fails to load.
			Transform logo = gameObject.transform.Find("uiroot(Clone)/viewtree/Logo");
			if (logo != null)
			{
				GameObject background1 = gameObject.transform.Find("uiroot(Clone)/viewtree/Logo/background").gameObject;
				NGUITools.RemoveComponent<UITexture>(background1);
				UnityEngine.Object.DestroyImmediate(logo.gameObject);
				Resources.UnloadUnusedAssets();
			}
			if (updateView.error != null)
			{
				Debug.LogError("获取本地加载文件View失败");
				updateView.Dispose();
				yield break;
			}
			view.openView(updateView.assetBundle.mainAsset as GameObject);
			view.ShowLogo(logoAtals);
			view.obj.transform.parent = ViewTree.go.transform;
			view.obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			view.obj.transform.localRotation = Quaternion.identity;
			view.obj.transform.localScale = Vector3.one;
			// Unload(false) frees the bundle data but keeps the instantiated view and its loaded
			// objects.
			updateView.assetBundle.Unload(false);
			// Waits one frame before ShowModel so the view is laid out first.
			yield return 0;
			view.ShowModel();
			commonAsset.assetBundle.Unload(false);
			fontAsset.assetBundle.Unload(false);
			logoAsset.assetBundle.Unload(false);
			commonAsset.Dispose();
			fontAsset.Dispose();
			logoAsset.Dispose();
			// The update check runs on whichever of these components the root carries.
			if (gameObject.GetComponent<AppStart>() != null)
			{
				gameObject.GetComponent<AppStart>().StartCoroutine(CheckAssetsUpdate(call, view));
			}
			else
			{
				gameObject.GetComponent<ShowGizmos>().StartCoroutine(CheckAssetsUpdate(call, view));
			}
		}

		/// <summary>
		/// Opens the update view on the TopUI layer and runs the update check again, for a root
		/// that ClientStart has already set up.
		/// </summary>
		public static IEnumerator TestAssetUpdate(GameObject gameObject, UpdateFinish call)
		{
			UpdateView view = UpdateView.Instance;
			string updateViewPath = GetLocalAssetBundlePath(view.url);
			WWW updateView = new WWW(updateViewPath);
			yield return updateView;
			if (updateView.error != null)
			{
				Debug.LogError("获取本地加载文件View失败");
				updateView.Dispose();
				yield break;
			}
			GameObject viewGameobject = updateView.assetBundle.mainAsset as GameObject;
			NGUITools.SetLayer(viewGameobject, LayerMask.NameToLayer("TopUI"));
			view.openView(viewGameobject);
			view.obj.transform.parent = ViewTree.go.transform;
			view.obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			view.obj.transform.localRotation = Quaternion.identity;
			view.obj.transform.localScale = Vector3.one;
			updateView.assetBundle.Unload(false);
			yield return 0;
			gameObject.GetComponent<AppStart>().StartCoroutine(CheckAssetsUpdate(call, view));
		}

		/// <summary>
		/// Inserts a run-mode tag before the extension, for example Version.assetbundle becomes
		/// Version_870.assetbundle under the Tw mode. The name is split on dots, so only the first
		/// two pieces are kept.
		/// </summary>
		private static string getVersionNameByPlatform(string versionName)
		{
			if (AppStart.RunMode == SdkRunMode.RunModeHongKang)
			{
				string[] parts = versionName.Split('.');
				return parts[0] + "_hongkong." + parts[1];
			}
			if (AppStart.RunMode == SdkRunMode.RunModeTw)
			{
				string[] parts = versionName.Split('.');
				return parts[0] + "_870." + parts[1];
			}
			if (AppStart.RunMode == SdkRunMode.RunModeTw_gardavex)
			{
				string[] parts = versionName.Split('.');
				return parts[0] + "_gardavex." + parts[1];
			}
			return versionName;
		}

		/// <summary>
		/// Decides between no update, an APK update and an asset patch, then calls call once the
		/// client may continue. Version strings are compared with CompareVersion, and the asset
		/// version field may carry ranges after commas that GetTargetDownloadVersion reads.
		/// </summary>
		private static IEnumerator CheckAssetsUpdate(UpdateFinish call, UpdateView view)
		{
			currentAssetFiles.Clear();
			downLoadList.Clear();
			string localAssetVersion = string.Empty;
			string localApkVersion = string.Empty;
			// Local versions come from a version file already saved in persistent storage. They
			// stay empty on a first run or when that file cannot be read.
			DirectoryInfo storeDir = new DirectoryInfo(Application.persistentDataPath + "/");
			if (storeDir.Exists)
			{
				FileInfo versionfile = new FileInfo(Application.persistentDataPath + "/" + getVersionNameByPlatform(versionFileName));
				if (versionfile.Exists)
				{
					string localVersionPath = GetLocalAssetBundlePath(getVersionNameByPlatform(versionFileName));
					WWW versionAsset = new WWW(localVersionPath);
					yield return versionAsset;
					if (versionAsset.error != null)
					{
						Debug.LogError("获取本地版本文件失败");
						versionAsset.Dispose();
					}
					else
					{
						TextAsset localTxt = versionAsset.assetBundle.mainAsset as TextAsset;
						string[] localVers = GetVersionString(localTxt.text);
						if (localVers.Length >= 2)
						{
							localApkVersion = localVers[0];
							localAssetVersion = localVers[1];
						}
						localTxt = null;
						versionAsset.assetBundle.Unload(true);
						versionAsset.Dispose();
					}
				}
			}
			string streamingVersionPath = dataPathURL + getVersionNameByPlatform(versionFileName);
			WWW apkVersionAsset = new WWW(streamingVersionPath);
			string streamingApkVersion = string.Empty;
			string streamingAssetVersion = string.Empty;
			yield return apkVersionAsset;
			if (apkVersionAsset.error != null)
			{
				Debug.LogError("获取APK版本文件失败");
				apkVersionAsset.Dispose();
			}
			else
			{
				TextAsset streamTxt = apkVersionAsset.assetBundle.mainAsset as TextAsset;
				if (streamTxt != null)
				{
					string[] streamVer = GetVersionString(streamTxt.text);
					if (streamVer.Length >= 2)
					{
						streamingApkVersion = streamVer[0];
						streamingAssetVersion = streamVer[1];
						if (streamingApkVersion == null)
						{
							streamingApkVersion = string.Empty;
						}
						if (streamingAssetVersion == null)
						{
							streamingAssetVersion = string.Empty;
						}
					}
					streamTxt = null;
				}
				apkVersionAsset.assetBundle.Unload(true);
				apkVersionAsset.Dispose();
				// Packaged assets newer than the downloaded ones make the downloads obsolete. The
				// persistent directory is emptied only when a local version was found, and the
				// packaged version becomes the local one.
				if (CompareVersion(streamingAssetVersion, localAssetVersion) > 0)
				{
					if (storeDir.Exists && localAssetVersion != string.Empty)
					{
						foreach (DirectoryInfo directory in storeDir.GetDirectories())
						{
							directory.Delete(true);
						}
						foreach (FileInfo file in storeDir.GetFiles())
						{
							file.Delete();
						}
					}
					localAssetVersion = streamingAssetVersion;
				}
			}
			AppStart.ClientAssetVersion = GetVersion(localAssetVersion);
			AppStart.ClientApkVersion = streamingApkVersion;
			view.button.GetComponent<Button>().onClick += OnButtonClick;
			// Polls each frame until the device reports any network; the number yielded has no
			// effect on the delay.
			while (NetWorkState == 1)
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					view.SetInfo(LanguageManager.GetWord("UpdateView.NetFail"));
					yield return 5;
				}
				else
				{
					NetWorkState = 2;
				}
			}
			// Mobile data leaves the flow in state 2 so the download waits for confirmation; any
			// other connection allows it at once.
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				NetWorkState = 2;
				view.SetInfo(LanguageManager.GetWord("UpdateView.NetTip"));
			}
			else
			{
				NetWorkState = 3;
			}
			// A random query string makes each request URL distinct, which keeps caches from
			// answering with an old version file.
			int randNo = UnityEngine.Random.Range(1, 999999999);
			string serverVersionPath;
			// A marker file two levels above persistent storage switches to the test version file.
			if (File.Exists(Application.persistentDataPath + "/../../MxqyUpdateTest.xml"))
			{
				serverVersionPath = serverURL + GetVersionName(getVersionNameByPlatform(versionTestFileName), null) + "?" + randNo;
			}
			else
			{
				serverVersionPath = serverURL + GetVersionName(getVersionNameByPlatform(versionFileName), null) + "?" + randNo;
			}
			WWW serverversionAsset = new WWW(serverVersionPath);
			string serverApkVersion = string.Empty;
			string serverAssetVersion = string.Empty;
			view.SetLasetVersion(LanguageManager.GetWord("UpdateView.Updateing"), false);
			yield return serverversionAsset;
			// If the server cannot be reached, startup goes on with the current local assets
			// rather than stopping.
			if (serverversionAsset.error != null)
			{
				Debug.LogError("服务器访问失败");
				serverversionAsset.Dispose();
				view.SetLasetVersion(string.Empty, false);
				view.SetInfo(LanguageManager.GetWord("UpdateView.ServerFail"));
				updateFinish = true;
				if (call != null)
				{
					AppStart.UpdateFinished = true;
					call();
				}
				yield break;
			}
			TextAsset serverTxt = serverversionAsset.assetBundle.mainAsset as TextAsset;
			if (serverTxt != null)
			{
				string[] serverVers = GetVersionString(serverTxt.text);
				if (serverVers.Length >= 2)
				{
					serverApkVersion = serverVers[0];
					serverAssetVersion = serverVers[1];
					AppStart.ServerAssetVersion = serverAssetVersion;
					AppStart.ServerApkVersion = serverApkVersion;
					// Optional third and fourth lines give the APK download address and file name;
					// the name also fixes the local APK path.
					if (serverVers.Length >= 3)
					{
						_openURL = serverVers[2];
					}
					if (serverVers.Length >= 4)
					{
						_serverApkName = serverVers[3];
						_localApkPath = Application.persistentDataPath + "/" + _serverApkName;
					}
				}
			}
			else
			{
				Debug.LogError("服务端版本文件解析错误");
				updateFinish = true;
				if (call != null)
				{
					AppStart.UpdateFinished = true;
					call();
				}
				yield break;
			}
			view.SetLasetVersion(GetVersion(serverAssetVersion), true);
			bool apkVersionOk = true;
			Debug.Log("serverApkVersion:" + serverApkVersion + " streamingApkVersion:" + streamingApkVersion);
			// A newer server APK on Android stops here in state 0 without calling call, leaving
			// the button to start the APK update. On other platforms only the asset patch is
			// skipped.
			if (CompareVersion(serverApkVersion, streamingApkVersion) > 0)
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					view.SetNewApkVersion();
					NetWorkState = 0;
					view.button.SetActive(true);
					serverversionAsset.assetBundle.Unload(true);
					yield break;
				}
				apkVersionOk = false;
			}
			if (!string.IsNullOrEmpty(ServerAssetVersionForTest))
			{
				serverAssetVersion = ServerAssetVersionForTest;
			}
			int versionCompare = CompareVersion(serverAssetVersion, localAssetVersion);
			// The Windows player also downloads when the versions are equal.
			if (apkVersionOk && (versionCompare > 0 || (Application.platform == RuntimePlatform.WindowsPlayer && versionCompare == 0)))
			{
				string serverVersion = GetVersion(serverAssetVersion);
				string localVersion = GetVersion(localAssetVersion);
				// Example: server "1.0.5,1.0.0-1.0.3" with local 1.0.2 gives target 1.0.0, so the
				// patch is v100_v105.zip under the 1_0_5 folder of the platform root.
				string targetDownloadVersion = GetTargetDownloadVersion(localVersion, serverAssetVersion);
				string serverPatch = "v" + serverVersion.Replace(".", string.Empty);
				string localPatch = "v" + targetDownloadVersion.Replace(".", string.Empty);
				string updatePatch = localPatch + "_" + serverPatch + ".zip";
				updatePatchUrl = serverURL + root + "/" + serverVersion.Replace(".", "_") + "/" + updatePatch;
				localPatchUrl = Application.persistentDataPath + "/" + updatePatch;
				int totalDownloadSize = GetTotalPatchSize();
				view.setSize(totalDownloadSize);
				int lastDownloadSize = GetLastDownLoadSize();
				view.SetInitDownLoad(lastDownloadSize, totalDownloadSize);
				// Over mobile data the Wi-Fi tip and confirm button are shown, except in the tw
				// language mode or the Windows editor, which go straight on.
				if (NetWorkState == 2)
				{
					if (AppStart.LanguageMode != "tw" && Application.platform != RuntimePlatform.WindowsEditor)
					{
						view.labelLoading.text = LanguageManager.GetWord("UpdateView.WiFiTip");
						view.button.SetActive(true);
					}
					else
					{
						NetWorkState = 3;
					}
				}
				while (NetWorkState == 2)
				{
					yield return 5;
				}
				view.labelLoading.text = LanguageManager.GetWord("UpdateView.IsDownloading");
				UpdateAsset();
				// Progress is pushed to the view each frame until the finish callback clears
				// isUpdate. Once at most one byte remains, the label switches to decompressing.
				while (isUpdate)
				{
					view.UpdatethreadDownload(threadDownload);
					if (threadDownload.totalSize > 0 && threadDownload.totalSize <= threadDownload.downloadSize + 1)
					{
						UpdateView.Instance.labelLoading.text = LanguageManager.GetWord("UpdateView.IsDecompressing");
					}
					yield return 0;
				}
				// Saving the server version file makes the next launch treat this version as
				// local. If the write fails the coroutine stops without calling call.
				if (!CreateFile(Application.persistentDataPath, getVersionNameByPlatform(versionFileName), serverversionAsset.bytes))
				{
					Debug.LogError("存储下载的版本文件失败，请检查客户端空间:" + getVersionNameByPlatform(versionFileName));
					view.sizeLabel.text = LanguageManager.GetWord("UpdateView.StoreFail");
					serverversionAsset.assetBundle.Unload(true);
					serverversionAsset.Dispose();
					yield break;
				}
			}
			AppStart.ClientAssetVersion = serverAssetVersion;
			serverversionAsset.assetBundle.Unload(true);
			serverversionAsset.Dispose();
			currentAssetFiles.Clear();
			downLoadList.Clear();
			updateFinish = true;
			if (call != null)
			{
				AppStart.UpdateFinished = true;
				call();
			}
			_apkVersion = ((serverApkVersion != null) ? serverApkVersion : localApkVersion);
		}

		/// <summary>
		/// Returns the part before the first comma, for example "1.0.5" from "1.0.5,1.0.0-1.0.3".
		/// </summary>
		public static string GetVersion(string assetVersion)
		{
			return assetVersion.Split(',')[0];
		}

		/// <summary>
		/// Each comma field after the first is a low-high range. When localVersion lies inside a
		/// range, it is replaced by that range's low end, and later ranges test the replaced value.
		/// The result names the base version of the patch file, and malformed fields are skipped.
		/// </summary>
		public static string GetTargetDownloadVersion(string localVersion, string serverAssetVersion)
		{
			string[] ranges = serverAssetVersion.Split(',');
			for (int i = 1; i < ranges.Length; i++)
			{
				string range = ranges[i];
				string[] bounds = range.Split('-');
				if (bounds.Length == 2)
				{
					int lowCompare = CompareVersion(localVersion, bounds[0]);
					int highCompare = CompareVersion(localVersion, bounds[1]);
					if (lowCompare >= 0 && highCompare <= 0)
					{
						localVersion = bounds[0];
					}
				}
			}
			return localVersion;
		}

		/// <summary>
		/// 比较版本号：数字段按数值比较（1.0.10 比 1.0.9 新），其余按字符比较
		/// </summary>
		public static int CompareVersion(string a, string b)
		{
			// Null sorts before any string, and two nulls are equal.
			if (a == null || b == null)
			{
				return string.Compare(a, b, StringComparison.Ordinal);
			}
			// Splitting with a capture group puts digit runs at the odd indices, for example
			// "1.0.10" becomes "", "1", ".", "0", ".", "10", "".
			string[] x = Regex.Split(a, "(\\d+)");
			string[] y = Regex.Split(b, "(\\d+)");
			for (int i = 0; i < x.Length && i < y.Length; i++)
			{
				// At digit runs, leading zeros are dropped and a longer run is larger. At index 5,
				// "10" beats "9" by length, so the result is 1.
				string p = (i % 2 == 1) ? x[i].TrimStart('0') : x[i];
				string q = (i % 2 == 1) ? y[i].TrimStart('0') : y[i];
				int num = (i % 2 == 1 && p.Length != q.Length) ? (p.Length - q.Length) : string.Compare(p, q, StringComparison.Ordinal);
				if (num != 0)
				{
					return num;
				}
			}
			// When one string is a prefix in pieces of the other, the one with more pieces is
			// newer, so an empty version is older than any non-empty one.
			return (x.Length != y.Length) ? (x.Length - y.Length) : string.Compare(a, b, StringComparison.Ordinal);
		}

		public static string GetVersionName(string fileName, string version)
		{
			// Without a version the path is root/fileName; with one it points into that version's
			// StreamingAssets folder.
			return (version != null) ? (root + "/" + version + "/StreamingAssets/" + fileName) : (root + "/" + fileName);
		}

		public static string GetLocalAssetBundlePath(string assetsName)
		{
			string path;
			if (File.Exists(Application.persistentDataPath + "/" + assetsName))
			{
				path = persistentDataPath + assetsName;
			}
			else
			{
				path = dataPathURL + assetsName;
			}
			Debug.Log("assetsName path is: " + path);
			return path;
		}

		/// <summary>
		/// Reads "key:value" lines and returns a four-slot array whatever the input, so callers'
		/// length checks pass and unread slots stay null. Line counts other than 2, 3 or 4 leave
		/// every slot null.
		/// </summary>
		private static string[] GetVersionString(string str)
		{
			char[] separator = new char[2] { '\r', '\n' };
			string[] lines = str.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			string[] versions = new string[4];
			if (lines.Length == 2)
			{
				versions[0] = lines[0].Split(':')[1];
				versions[1] = lines[1].Split(':')[1];
			}
			if (lines.Length == 3)
			{
				versions[0] = lines[0].Split(':')[1];
				versions[1] = lines[1].Split(':')[1];
				// Only the part before the first colon is cut off, so a value that itself contains
				// colons, such as the address stored in _openURL, stays whole.
				versions[2] = lines[2].Substring(lines[2].IndexOf(":", StringComparison.Ordinal) + 1);
			}
			if (lines.Length == 4)
			{
				versions[0] = lines[0].Split(':')[1];
				versions[1] = lines[1].Split(':')[1];
				versions[2] = lines[2].Substring(lines[2].IndexOf(":", StringComparison.Ordinal) + 1);
				versions[3] = lines[3].Split(':')[1];
			}
			return versions;
		}

		/// <summary>
		/// Creates the parent directory if needed and overwrites any existing file. It returns
		/// false only on an IOException, and the stream is closed either way.
		/// </summary>
		private static bool CreateFile(string path, string fileName, byte[] bytes)
		{
			Stream stream = null;
			string filePath = path + "/" + fileName;
			string dirPath = filePath.Substring(0, filePath.LastIndexOf("/", StringComparison.Ordinal));
			bool result = false;
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(dirPath);
				if (!directoryInfo.Exists)
				{
					Debug.Log("创建文件夹:" + dirPath);
					directoryInfo.Create();
				}
				Debug.Log("创建文件:" + filePath);
				FileInfo fileInfo = new FileInfo(filePath);
				stream = new FileStream(fileInfo.FullName, FileMode.Create, FileAccess.Write);
				stream.Write(bytes, 0, bytes.Length);
				stream.Flush();
				result = true;
			}
			catch (IOException ex)
			{
				Debug.LogError("写文件失败:" + ex.Message);
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
					stream.Dispose();
				}
			}
			return result;
		}

		/// <summary>
		/// Creates an empty child under parent at the given local z, with identity rotation and
		/// scale and parent's layer. A null parent leaves the object at the root.
		/// </summary>
		public static GameObject AddChild(GameObject parent, float layer = 0f)
		{
			GameObject gameObject = new GameObject();
			if (parent != null)
			{
				Transform transform = gameObject.transform;
				transform.parent = parent.transform;
				transform.localPosition = new Vector3(0f, 0f, layer);
				transform.localRotation = Quaternion.identity;
				transform.localScale = Vector3.one;
				gameObject.layer = parent.layer;
			}
			return gameObject;
		}

		/// <summary>
		/// In state 0 the button either opens the download page or, when the server named an APK
		/// file, downloads it in-app. In state 2 it confirms a mobile-data download and hides
		/// itself, which releases the waiting loops.
		/// </summary>
		public static void OnButtonClick(GameObject obj)
		{
			if (NetWorkState == 0)
			{
				if (_serverApkName == null)
				{
					Application.OpenURL(OpenURL);
				}
				else
				{
					AppStart.Instance.StartCoroutine(DownLoadApk());
				}
			}
			if (NetWorkState == 2)
			{
				NetWorkState = 3;
				obj.SetActive(false);
			}
		}

		/// <summary>
		/// Mirrors the patch download for the APK: sizes, the mobile-data confirmation and
		/// per-frame progress, then hands the finished file to the SDK installer and relabels the
		/// button as Install.
		/// </summary>
		private static IEnumerator DownLoadApk()
		{
			UpdateView.Instance.button.SetActive(false);
			int totalDownloadSize = GetTotalApkSize();
			UpdateView.Instance.setSize(totalDownloadSize);
			int lastDownloadSize = GetLastDownLoadApkSize();
			UpdateView.Instance.SetInitDownLoad(lastDownloadSize, totalDownloadSize);
			if (NetWorkState == 2)
			{
				if (AppStart.LanguageMode != "tw")
				{
					UpdateView.Instance.labelLoading.text = LanguageManager.GetWord("UpdateView.WiFiTip");
					UpdateView.Instance.button.SetActive(true);
				}
				else
				{
					NetWorkState = 3;
				}
			}
			while (NetWorkState == 2)
			{
				yield return 5;
			}
			UpdateView.Instance.labelLoading.text = LanguageManager.GetWord("UpdateView.IsDownloadingNewClient");
			UpdateApk();
			while (isUpdate)
			{
				UpdateView.Instance.UpdatethreadDownload(threadDownload);
				yield return 0;
			}
			UpdateView.Instance.labelLoading.text = LanguageManager.GetWord("UpdateView.IsInstallingNewClient");
			com.game.SDK.SDKManager.instance.InstallApk(_localApkPath);
			UpdateView.Instance.button.transform.FindChild("label").GetComponent<UILabel>().text = LanguageManager.GetWord("UpdateView.Install");
			UpdateView.Instance.button.SetActive(true);
			yield return 0;
		}

		/// <summary>
		/// Instantiates prefab and places it like the other AddChild overload; the object is
		/// returned unparented when parent is null.
		/// </summary>
		public static GameObject AddChild(GameObject parent, GameObject prefab, float layer = 0f)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			if (gameObject != null && parent != null)
			{
				Transform transform = gameObject.transform;
				transform.parent = parent.transform;
				transform.localPosition = new Vector3(0f, 0f, layer);
				transform.localRotation = Quaternion.identity;
				transform.localScale = Vector3.one;
				gameObject.layer = parent.layer;
			}
			return gameObject;
		}

		/// <summary>
		/// Only sets the abort flag; the running download thread is expected to check it.
		/// </summary>
		public static void StopDownload()
		{
			if (threadDownload != null)
			{
				threadDownload.needAbort = true;
			}
		}

		/// <summary>
		/// isUpdate is set before the thread starts so the polling loop cannot exit before the
		/// download begins.
		/// </summary>
		private static void UpdateAsset()
		{
			isUpdate = true;
			threadDownload = new ThreadDownloadPoint
			{
				updatePatchUrl = updatePatchUrl,
				localPatchUrl = localPatchUrl,
				updateCallback = OnUpdateAssetFinish
			};
			Thread thread = new Thread(threadDownload.DownloadFileBreakPoint);
			threadDownload.downloadThread = thread;
			thread.Start();
		}

		private static void UpdateApk()
		{
			isUpdate = true;
			threadDownload = new ThreadDownloadPoint
			{
				updatePatchUrl = _openURL,
				localPatchUrl = _localApkPath,
				updateCallback = OnUpdateApkFinish
			};
			Thread thread = new Thread(threadDownload.DownloadFileBreakPoint);
			threadDownload.downloadThread = thread;
			thread.Start();
		}

		/// <summary>
		/// Asks the server for the patch and reads its Content-Length; it returns 0 when the
		/// request throws a WebException, and the response is closed without reading the body.
		/// </summary>
		private static int GetTotalPatchSize()
		{
			Uri uri = new Uri(updatePatchUrl);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
			HttpWebResponse httpWebResponse;
			try
			{
				httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			}
			catch (WebException ex)
			{
				Debug.LogError("获取下载大小失败:" + updatePatchUrl + " " + ex.Message);
				return 0;
			}
			long contentLength = httpWebResponse.ContentLength;
			httpWebResponse.Close();
			httpWebRequest.Abort();
			return (int)contentLength;
		}

		private static int GetTotalApkSize()
		{
			Uri uri = new Uri(_openURL);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
			HttpWebResponse httpWebResponse;
			try
			{
				httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			}
			catch (WebException ex)
			{
				Debug.LogError("获取下载大小失败:" + _openURL + " " + ex.Message);
				return 0;
			}
			long contentLength = httpWebResponse.ContentLength;
			httpWebResponse.Close();
			httpWebRequest.Abort();
			return (int)contentLength;
		}

		/// <summary>
		/// The length of a partly downloaded APK left from an earlier run, or 0 when none exists;
		/// shown as the starting progress.
		/// </summary>
		private static int GetLastDownLoadApkSize()
		{
			int result = 0;
			if (File.Exists(_localApkPath))
			{
				using (FileStream fileStream = new FileStream(_localApkPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					result = (int)fileStream.Length;
				}
			}
			return result;
		}

		private static int GetLastDownLoadSize()
		{
			int result = 0;
			if (File.Exists(localPatchUrl))
			{
				using (FileStream fileStream = new FileStream(localPatchUrl, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					result = (int)fileStream.Length;
				}
			}
			return result;
		}

		/// <summary>
		/// Completion callback of the patch download. It passes the zip to DecompressToDirectory
		/// with persistentPath as target, deletes the zip, then clears isUpdate so
		/// CheckAssetsUpdate can go on.
		/// </summary>
		private static void OnUpdateAssetFinish()
		{
			if (File.Exists(localPatchUrl))
			{
				File.OpenRead(localPatchUrl).DecompressToDirectory(persistentPath);
			}
			if (File.Exists(localPatchUrl))
			{
				File.Delete(localPatchUrl);
			}
			isUpdate = false;
		}

		private static void OnUpdateApkFinish()
		{
			Debug.Log("_localApkPath:" + _localApkPath);
			isUpdate = false;
		}

		/// <summary>
		/// type is not used; the result is null until CheckAssetsUpdate has reached its end.
		/// </summary>
		public static string apkVersion(int type)
		{
			return _apkVersion;
		}
	}
}
