using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UFAssetBundleLoader : UFSingleton<UFAssetBundleLoader>
{
    #region data
    /// <summary>
    /// 本地Assetbunlde文件的路径
    /// </summary>
    public static string LOCAL_ASSETBUNDLE_PATH;
    private static readonly string ASSETBUNDLE_NAME = "testab";
    /// <summary>
    /// 从服务器加载Assetbundle的完整路径
    /// </summary>
    public static string SERVER_ASSETBUNDEL_PATH = @"http://cdn.example/down/zombidown/ab_zombie.assetsbundle";
    /// <summary>
    /// 版本文件的名字
    /// </summary>
    public static string SERVER_VERSION_FILE_NAME = "assets/resources/data/version/zombieab_version.txt";
    /// <summary>
    /// 是否在加载assetbundle中,防止重复大量加载
    /// </summary>
    private bool isLoadingAssetBundle = false;

    /// <summary>
    /// 当AssetBundle数据加载时
    /// </summary>
    public static event Action<TextAsset> OnAssetBundleLoaded;

    /// <summary>
    /// 是否初始缓存了本地AssetBundle
    /// </summary>
    private bool cacheAssetbundleToLocal
    {
        get
        {
            // Saved in PlayerPrefs, so the shipped bundle is cached only once across launches.
            return PlayerPrefs.GetInt("AlreadyCacheAssetbundleToLocal", 0) == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt("AlreadyCacheAssetbundleToLocal", value ? 1 : 0);
        }
    }

    /// <summary>
    /// 本地簿的dataTable的Assets版本号
    /// </summary>
    private int localVersion
    {
        get
        {
            // Defaults to 1 when nothing is saved, so a server version must be 2 or more to
            // trigger an update.
            return PlayerPrefs.GetInt("AssetBundleLocalVersion", 1);
        }
        set
        {
            PlayerPrefs.SetInt("AssetBundleLocalVersion", value);
        }
    }
    #endregion
    void Awake()
    {
        // Points at the project's StreamingAssets folder; Initial replaces it with the path inside
        // the Android package.
        LOCAL_ASSETBUNDLE_PATH = "file://" + Application.dataPath + "/StreamingAssets/AssetBundle/Android/" + ASSETBUNDLE_NAME;
    }

    void Start()
    {

    }

    private void Initial()
    {
        LOCAL_ASSETBUNDLE_PATH = "jar:file://" + Application.dataPath + "!/assets/" + "AssetBundle/Android/" + ASSETBUNDLE_NAME;
        //缓存资源到设备
        if (!cacheAssetbundleToLocal)
        {
            // Skipped once an earlier run has marked the shipped bundle as cached.
            StartCoroutine(CacheAssetbundleFromLocal());
        }
    }
    /// <summary>
    /// 缓存本地AssetBUndle资源
    /// </summary>
    /// <returns></returns>
	IEnumerator CacheAssetbundleFromLocal()
    {
        // Polling each fixed step and then setting the flag with no yield in between means no
        // other coroutine can start its load in that gap, since coroutines all run on the main
        // thread.
        while (isLoadingAssetBundle)
        {
            yield return new WaitForFixedUpdate();
        }
        OnLoadAssetBundle();

        Debug.Log(LOCAL_ASSETBUNDLE_PATH);
        // The shipped bundle is always cached under version 0.
        WWW bundle = WWW.LoadFromCacheOrDownload(LOCAL_ASSETBUNDLE_PATH, 0);
        yield return bundle;

        if (bundle.isDone && bundle.error == null)
        {
            // Marked as cached only when the download ends without error, so a failed attempt is
            // retried the next time Initial runs.
            cacheAssetbundleToLocal = true;
        }

        if (bundle.assetBundle != null)
        {
            // Unload(false) frees the bundle but not assets already loaded from it.
            bundle.assetBundle.Unload(false);
        }
        OnUnloadAssetBundle();
    }

    /// <summary>
    /// 检查AssetBundle版本
    /// 如果版本不一致则更新
    /// </summary>
    /// <returns></returns>
	IEnumerator CheckAssetBundleVersion()
    {
        Debug.Log("检查AssetBundle版本");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("无网络连接");
            yield break;
        }

        int _localVersion = localVersion;
        int _serverVersion = -1;

        while (isLoadingAssetBundle)
        {
            yield return new WaitForFixedUpdate();
        }
        OnLoadAssetBundle();

        WWW bundle = null;
        try
        {
            // Downloads the whole server bundle only to read the version file stored inside it.
            bundle = new WWW(SERVER_ASSETBUNDEL_PATH);
        }
        catch (Exception e)
        {
            Debug.LogError("获取服务器版本信息出现错误:" + e.Message);
            OnUnloadAssetBundle();
            yield break;
        }
        yield return bundle;

        if (bundle.isDone && bundle.error == null)
        {
            // A missing version asset yields null, leaving the server version at -1.
            TextAsset versionFile = (TextAsset)bundle.assetBundle.LoadAsset(SERVER_VERSION_FILE_NAME);
            if (versionFile != null)
            {
                // The version text is expected as "something:number", with the integer after the
                // first colon. A missing colon or a non-integer leaves the server version unknown.
                string[] tmpStrArr = (versionFile.text).Split(new char[1] { ':' });
                if (tmpStrArr.Length < 2 || !int.TryParse(tmpStrArr[1], out _serverVersion))
                {
                    _serverVersion = -1;
                }
                Debug.Log("服务器版本:" + _serverVersion);
            }
        }

        if (bundle.assetBundle != null)
        {
            bundle.assetBundle.Unload(false);
        }
        OnUnloadAssetBundle();

        // For example, local version 1 and version text "v:3" give 3 > 1, so the server bundle is
        // cached under version 3; -1 means unknown and never updates.
        if (_serverVersion != -1 && _serverVersion > _localVersion)
        {
            Debug.Log("服务器版本大于当前,更新AssetBundle");
            StartCoroutine(CacheAssetbundleFromServer(_serverVersion));
        }
    }

    /// <summary>
    ///缓存服务器AssetBUndle资源
    /// </summary>
    /// <returns></returns>
    IEnumerator CacheAssetbundleFromServer(int _version)
    {
        while (isLoadingAssetBundle)
        {
            yield return new WaitForFixedUpdate();
        }
        OnLoadAssetBundle();

        // A version not yet in the cache forces a download; only on success is the new version
        // saved, so a failure leaves reads on the previous bundle.
        WWW bundle = WWW.LoadFromCacheOrDownload(SERVER_ASSETBUNDEL_PATH, _version);
        yield return bundle;

        if (bundle.isDone && bundle.error == null)
        {
            Debug.Log("【Assetbundle服务器缓存完成】");
            localVersion = _version;
        }

        if (bundle.assetBundle != null)
        {
            bundle.assetBundle.Unload(false);
        }
        OnUnloadAssetBundle();
    }

    /// <summary>
    /// 加载AssetBUndle资源,调用回调方法
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadDataFromServerAssetBundle(string fileName, Action<TextAsset> callback)
    {
        StartCoroutine(_LoadDataFromServerAssetBundle(fileName, callback));
    }

    IEnumerator _LoadDataFromServerAssetBundle(string fileName, Action<TextAsset> callback)
    {
        while (isLoadingAssetBundle)
        {
            yield return new WaitForFixedUpdate();
        }
        OnLoadAssetBundle();

        // Asset names in a bundle are lowercase full paths, so "Data/Level1.txt" becomes
        // "assets/data/level1.txt" to match GetAllAssetNames.
        fileName = fileName.ToLower();
        fileName = "assets/" + fileName; //资源的名字前都是因为unity版本的测试问题加的assets
        Debug.Log(LOCAL_ASSETBUNDLE_PATH);
        // The lookup reads whatever version was last cached: the server bundle under the saved
        // version once a server update was cached (saved versions are above the default 1), else
        // the local bundle under version 0.
        WWW bundle = localVersion > 1
            ? WWW.LoadFromCacheOrDownload(SERVER_ASSETBUNDEL_PATH, localVersion)
            : WWW.LoadFromCacheOrDownload(LOCAL_ASSETBUNDLE_PATH, 0);
        yield return bundle;

        if (bundle.isDone && bundle.error == null)
        {
            string[] list = bundle.assetBundle.GetAllAssetNames();
            bool hasFileTag = false;
            for (int i = 0; i < list.Length; i++)
            {
                if (fileName == list[i])
                {
                    hasFileTag = true;
                    break;
                }
            }


            if (hasFileTag)
            {
                TextAsset dataFile = (TextAsset)bundle.assetBundle.LoadAsset(fileName);
                // Assigning replaces any handler set before, so only this request's callback runs.
                OnAssetBundleLoaded = callback;
                if (OnAssetBundleLoaded != null)
                {
                    // The callback runs before the bundle is unloaded below; the TextAsset stays
                    // usable because Unload(false) keeps loaded assets.
                    OnAssetBundleLoaded(dataFile);
                }
            }
            else
            {
                // A file not in the bundle invokes no callback at all, and neither does a failed
                // download.
                Debug.Log("文件不存在：" + fileName);
            }
        }

        if (bundle.assetBundle != null)
        {
            bundle.assetBundle.Unload(false);
        }
        OnUnloadAssetBundle();
    }

    private void OnLoadAssetBundle()
    {
        isLoadingAssetBundle = true;
    }
    private void OnUnloadAssetBundle()
    {
        isLoadingAssetBundle = false;
    }
}
