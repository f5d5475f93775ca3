/*
 * Drives the update and loading screen through a lazily created singleton. openView instantiates
 * the prefab and caches its labels, slider, logo, chest buttons and model; most other instance
 * methods use these cached widgets, so openView must come first. Progress arrives in two ways.
 * SetDownLoading hands over a WWW and its byte count, and UpdateDownLoadSize adds that WWW's
 * fractional progress to the bytes of segments already finished. UpdatethreadDownload instead
 * takes absolute counts from a ThreadDownloadPoint. closeView destroys the screen and clears the
 * singleton, so the next Instance access starts with fresh state.
 */
using UnityEngine;
using com.game.manager;
using com.game.start;
using System;
using Assets.Plugins;

/// <summary>
/// 更新界面view
/// 包括客户端更新跟资源更新
/// </summary>
public class UpdateView
{
	/// <summary>
	/// Backing field for Instance; closeView sets it back to null.
	/// </summary>
	static UpdateView instance;

	/// <summary>
	/// Root of the instantiated prefab. It is null before openView and after closeView, and
	/// UpdateDownLoadSize does nothing while it is null.
	/// </summary>
	public GameObject obj;
    public UILabel labelLoading;

    /// <summary>
    /// 进度条
    /// </summary>
	private UISlider slider;

    /// <summary>
    /// 总共需要加载的大小
    /// </summary>
    private float totalSize;

    /// <summary>
    /// 当前已经下载的大小
    /// </summary>
    private int dowlodSize = 0;

    /// <summary>
    /// 当前下载段需要下载的大小
    /// </summary>
    private int curBytes;

    /// <summary>
    /// 当前下载的www句柄
    /// 更新ui要用到文件流相关信息
    /// </summary>
    private WWW curWWW;

    /// <summary>
    /// 界面上的加载尺寸大小标识
    /// </summary>
    private UILabel size;

    /// <summary>
    /// 当前进度百分比
    /// </summary>
    private UILabel percentLabel;

    /// <summary>
    /// 下载大小
    /// </summary>
    public UILabel sizeLabel;

    /// <summary>
    /// 当前版本号
    /// </summary>
    private UILabel _versionInfo;

    /// <summary>
    /// Game logo, visible only in RunModeTw. ShowLogo later assigns its atlas and sprite.
    /// </summary>
    private UISprite sprLogo;

    private UITexture _background1;
    private UITexture _background2;
    

    /// <summary>
    /// Fixed path of the asset bundle that holds the loading view prefab.
    /// </summary>
    public string url
    {
        get
        {
            return "UI/Loading/LoadingView.assetbundle";
        }
    }

    /// <summary>
    /// 开始下载按钮
    /// </summary>
    public GameObject button
    {
        // Assigned in openView to the download button object, whose label is localized there.
        get;
        private set;
    }


    /// <summary>
    /// Created on first access, and again after each closeView.
    /// </summary>
    public static UpdateView Instance{
        get{
            if (instance == null)
            {
                instance = new UpdateView();
            }
			
			return instance;
		}

	}

    /// <summary>
    /// 打开加载界面
    /// </summary>
    /// <param name="view"></param>
	public void openView(GameObject view){
        // The clone is kept inactive until the setup below finishes.
        obj = GameObject.Instantiate(view) as GameObject;

        obj.SetActive(false);


        // Every Find path is tied to the prefab hierarchy. A renamed node makes Find return null,
        // and the following gameObject access throws.
        slider = obj.transform.Find("center/offset/Bottom/loading/silder").gameObject.GetComponent<UISlider>();
        slider.value = 0.0f;
        // Progress widgets stay hidden until setSize shows them.
        slider.gameObject.SetActive(false);

        obj.transform.Find("center/offset/Bottom/LoadingInfo/loadInfo").gameObject.SetActive(false);

        labelLoading = obj.transform.Find("center/offset/Bottom/LoadingInfo/loadinglabel").gameObject.GetComponent<UILabel>();
        labelLoading.gameObject.SetActive(false);

        percentLabel = obj.transform.Find("center/offset/Bottom/LoadingInfo/percent").gameObject.GetComponent<UILabel>();
        percentLabel.gameObject.SetActive(false);

        sizeLabel = obj.transform.Find("center/offset/Bottom/LoadingInfo/size").gameObject.GetComponent<UILabel>();
        sizeLabel.gameObject.SetActive(false);

		// 游戏logo
        sprLogo = obj.transform.Find("center/offset/Background/gamelogo").gameObject.GetComponent<UISprite>();
        // The logo gets a fixed 250x90 size whatever sprite ShowLogo assigns later.
        sprLogo.width = 250;
        sprLogo.height = 90;
        NGUITools.SetActive(sprLogo, AppStart.RunMode == SdkRunMode.RunModeTw);
		
        _versionInfo = obj.transform.Find("center/offset/Bottom/VersionInfo").gameObject.GetComponent<UILabel>();
        _versionInfo.gameObject.SetActive(false);

        // At start, the asset size label is the only visible info label, and it shows the
        // check-for-update text.
        size = obj.transform.Find("center/offset/Bottom/LoadingInfo/asset_size").gameObject.GetComponent<UILabel>();
        size.gameObject.SetActive(true);
        size.text = LanguageManager.GetWord("UpdateView.CheckUpdateInfo");

        // 底部
        _bottomGameObject = obj.transform.Find("center/offset/Bottom").gameObject;
        // The bottom panel, and later the model, move to the TopUI layer together with all their
        // descendants through the recursive SetLayer.
        SetLayer(_bottomGameObject, LayerMask.NameToLayer("TopUI"));


        // 初始化下载按钮
        button = obj.transform.FindChild("center/offset/Bottom/button").gameObject;
        button.transform.FindChild("label").GetComponent<UILabel>().text = LanguageManager.GetWord("UpdateView.Download");


        // 屏幕下方左右宝箱
        _leftChestButton = obj.transform.FindChild("center/offset/Buttons/LeftChestBtn").GetComponent<Button>();
        _rightChestButton = obj.transform.FindChild("center/offset/Buttons/RightChestBtn").GetComponent<Button>();
        // Both chest buttons drive the same animation state through the shared _currentStatu.
        _leftChestButton.onPress = OnLeftChestButtonPress;
        _rightChestButton.onPress = OnRightChestButtonPress;

        _loadAnimationModel = obj.transform.Find("center/offset/Model").gameObject;
        // The model stays hidden until ShowModel.
        _loadAnimationModel.SetActive(false);

        // 模型
        SetLayer(_loadAnimationModel, LayerMask.NameToLayer("TopUI"));


        // 显示
        obj.SetActive(true);


        // 不同渠道 UI背景
        Transform background2 = obj.transform.FindChild("center/offset/Background/background2").GetComponent<Transform>();
        Transform background1 = obj.transform.FindChild("center/offset/Background/background1").GetComponent<Transform>();
        Transform background3 = obj.transform.FindChild("center/offset/Background/background3").GetComponent<Transform>();

        // Each background is tied to a different run mode, so at most one is shown, and none for
        // other modes.
        background2.gameObject.SetActive(AppStart.RunMode == SdkRunMode.RunModeTw);
        background1.gameObject.SetActive(AppStart.RunMode == SdkRunMode.RunModeTw_gardavex);
        background3.gameObject.SetActive(AppStart.RunMode == SdkRunMode.RunModeHongKang);
    }

    /// <summary>
    /// Needs openView first. For run modes without a logo, GetGameLogoName gives an empty sprite
    /// name.
    /// </summary>
    public void ShowLogo(UIAtlas atlas)
    {
        sprLogo.atlas = atlas;
        sprLogo.spriteName = GetGameLogoName();
    }

    /// <summary>
    /// 显示裸模
    /// </summary>
    public void ShowModel()
    {
        _loadAnimationModel.SetActive(true);
    }

    /// <summary>
    /// Last Animator state sent on a press, 3 or 4; it starts at 0.
    /// </summary>
    private int _currentStatu;
    private Button _leftChestButton;
    private UnityEngine.GameObject _loadAnimationModel;
    private Button _rightChestButton;
    private UnityEngine.GameObject _bottomGameObject;

    /// <summary>
    /// Each press alternates the Animator State between 3 and 4: from 0 the first press sets 3, the
    /// next sets 4, then 3 again. A release sets State to 0 but leaves _currentStatu alone, so the
    /// alternation continues across presses.
    /// </summary>
    private void OnLeftChestButtonPress(UnityEngine.GameObject go, bool pressed)
    {
        if (_loadAnimationModel == null)
        {
            return;
        }

        if (pressed)
        {
            if (_currentStatu == 3)
            {
                _currentStatu = 4;
                _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 4);
            }
            else
            {
                _currentStatu = 3;
                _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 3);
            }
        }
        else
        {
            _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 0);
        }
    }

    /// <summary>
    /// Sets State back to 0 without touching _currentStatu, just as a release does.
    /// </summary>
    private void ResetModelStatu()
    {
        if (_loadAnimationModel != null)
        {
            _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 0);
        }
    }

    /// <summary>
    /// Same logic as the left button. Because the two share _currentStatu, pressing left then right
    /// also alternates between 3 and 4.
    /// </summary>
    private void OnRightChestButtonPress(UnityEngine.GameObject go, bool pressed)
    {
        if (_loadAnimationModel == null)
        {
            return;
        }

        if (pressed)
        {
            if (_currentStatu == 3)
            {
                _currentStatu = 4;
                _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 4);
            }
            else
            {
                _currentStatu = 3;
                _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 3);
            }
        }
        else
        {
            _loadAnimationModel.GetComponentInChildren<UnityEngine.Animator>().SetInteger("State", 0);
        }
    }
	
    /// <summary>
    /// 设置加载界面信息
    /// </summary>
    /// <param name="info"></param>
    public void SetInfo(string info)
    {
        size.text = info;
    }


    /// <summary>
    /// 关闭界面
    /// </summary>
	public void closeView(){
		// Destroy is deferred to the end of the frame, so deactivating first hides the screen at
		// once.
		if (obj != null) {
			obj.SetActive(false);
			GameObject.Destroy(obj);
		}
		obj = null;
        labelLoading = null;

        slider = null;

        size = null;

        _versionInfo = null;

        // Clearing instance makes the next Instance access build a new UpdateView, with dowlodSize
        // and curBytes back at 0.
        instance = null;

	}

    /// <summary>
    /// 设置当前版本号
    /// </summary>
    /// <param name="version"></param>
    public void setCurrentVersion(string version)
    {
        // Sets the text only; the label stays hidden unless SetLasetVersion activates it.
        _versionInfo.text = "Version：" + version;
    }

    /// <summary>
    /// 设置客户端最新版本号可用
    /// </summary>
    /// <param name="version"></param>
    public void SetLasetVersion(string version, bool active)
    {
        _versionInfo.text = "Version：" + version;
        _versionInfo.gameObject.SetActive(active);
    }


    /// <summary>
    /// 设置加载资源时候的初始化操作
    /// </summary>
    /// <param name="bytes"></param>
    public void setSize(int bytes)
    {
        // Must run before progress updates, because totalSize set here is the divisor used by
        // UpdateDownLoadSize.
        this.size.text = LanguageManager.GetWord("UpdateView.DataSize") + getBytesDes(bytes);
        this.slider.value = 0;
        this.size.gameObject.SetActive(true);
        this.slider.gameObject.SetActive(true);
        this.totalSize = bytes;
        labelLoading.gameObject.SetActive(true);

        sizeLabel.gameObject.SetActive(true);
        // dowlodSize holds the bytes of segments already counted, so the shown amount starts from
        // there.
        sizeLabel.text = LanguageManager.GetWord("UpdateView.DownloadSize") + getBytesDes(dowlodSize);
        percentLabel.gameObject.SetActive(true);
        percentLabel.text = LanguageManager.GetWord("UpdateView.Precent") + "0.00%";
    }

    /// <summary>
    /// 更新下载进度条
    /// </summary>
    public void UpdateDownLoadSize()
    {
        if (obj != null)
        {
			if (curWWW == null) {
				return;
			}
            // Bytes so far are the finished segments plus the current WWW's fraction of its
            // segment. For example, dowlodSize 1,000,000 plus 0.4 × curBytes 500,000 gives
            // 1,200,000; over totalSize 2,000,000 that is 0.6.
            int size = dowlodSize;
            size += (int)(curWWW.progress * curBytes);
            float precent = size / totalSize;
            // Truncates to two decimals: 0.123456 becomes 1234 after × 10000, then 12.34 after ÷
            // 100.
            precent = ((int)(precent * 10000) / 100f);
            this.slider.value = (precent / 100f);
            sizeLabel.text = LanguageManager.GetWord("UpdateView.DownloadSize") + getBytesDes(size);
            percentLabel.text = LanguageManager.GetWord("UpdateView.Precent") + precent.ToString() + "%";
            // GetKeyDown is only seen in the frame the key is pressed, so Back quits the app only
            // if this method runs in that frame.
            if (UnityEngine.Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                UnityEngine.Application.Quit();
            }
        }

    }

    /// <summary>
    /// 设置断点续传下载完的size
    /// </summary>
    /// <param name="downloadedSize"></param>
    /// <param name="totalDownloadSize"></param>
    public void SetInitDownLoad(int downloadedSize, int totalDownloadSize)
    {
        // The guard avoids dividing by zero. The percent is rounded to a whole number, so 333 of
        // 1000 shows 33.
        float precent = (totalDownloadSize > 0) ? Mathf.Round( (float)downloadedSize / totalDownloadSize * 100f) : 0f;

        percentLabel.text = LanguageManager.GetWord("UpdateView.Precent") + precent.ToString() + "%";
        this.slider.value = (precent / 100f);
        sizeLabel.text = LanguageManager.GetWord("UpdateView.DownloadSize") + getBytesDes(downloadedSize);

    }

    /// <summary>
    /// 更新线程下载进度
    /// </summary>
    /// <param name="threadDownload"></param>
    public void UpdatethreadDownload(ThreadDownloadPoint threadDownload)
    {
        // The percent and slider change only when a total is known; the status text below updates
        // in any case.
        if (threadDownload.totalSize > 0)
        {
            float precent = Mathf.Round((float)threadDownload.downloadSize / threadDownload.totalSize * 100f);

            percentLabel.text = LanguageManager.GetWord("UpdateView.Precent") + precent.ToString() + "%";
            this.slider.value = (precent / 100f);
            sizeLabel.text = LanguageManager.GetWord("UpdateView.DownloadSize") + getBytesDes((int)threadDownload.downloadSize);
        }
        if (threadDownload.UpdateInfo != null)
        {
            labelLoading.text = threadDownload.UpdateInfo;
        }


        if (UnityEngine.Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            // Unlike UpdateDownLoadSize, Back here stops the threaded download before quitting.
            ClientUpdate.StopDownload();
            UnityEngine.Application.Quit();
        }
    }

    /// <summary>
    /// 显示有新的apk版本
    /// </summary>
    public void SetNewApkVersion()
    {
        this.size.text = LanguageManager.GetWord("UpdateView.NewApkVersion");
    }

    /// <summary>
    /// 设置下载大小
    /// </summary>
    /// <param name="www"></param>
    /// <param name="bytes"></param>
    public void SetDownLoading(WWW www, int bytes){
		// Order matters. The previous segment's bytes are added to dowlodSize before curBytes is
		// replaced, and on the first call curBytes is 0. With calls for 300 and then 200 bytes,
		// after the second call dowlodSize is 300 and curBytes is 200.
		dowlodSize += curBytes;
		curWWW = www;
        curBytes = bytes;
        UpdateDownLoadSize();
	}

    

    
    
    /// <summary>
    /// 文件大小格式化
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
	private string getBytesDes(int bytes){
		// Units step by 1024 with truncation. 1023 gives 1023B, and 5000 gives 4KB through integer
		// division. 3,000,000 gives 2.861 MB, shown as 2.86MB.
		string size = string.Empty;
		if(bytes < 1024){
			return size + bytes + "B";
		}else if( bytes/1024 < 1024){
			return size + bytes/1024 + "KB";
		}else{
			float memeory = (bytes/1024f)/1024f;
			return size  + (int)(memeory * 100)/100f  + "MB";
		}
	}

    /// <summary>
    /// Maps the three run modes that have their own logo to sprite names; every other mode gets an
    /// empty string.
    /// </summary>
    public static string GetGameLogoName()
    {
        switch (AppStart.RunMode)
        {
            case SdkRunMode.RunModeTw:
                return "WaitingLogoTw";
            case SdkRunMode.RunModeTw_gardavex:
                return "WaitingLogoRalbeza";
            case SdkRunMode.RunModeHongKang:
                return "WaitingLogoHK";
        }

        return string.Empty;
    }
    /// <summary>
    /// 设置GameObject层级
    /// 递归
    /// </summary>
    /// <param name="go"></param>
    /// <param name="layer"></param>
    public static void SetLayer(GameObject go, int layer)
    {
        // Sets the layer on go and then, depth-first, on every descendant, because a layer is
        // stored per GameObject and not inherited.
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            SetLayer(child.gameObject, layer);
        }
    }
}
