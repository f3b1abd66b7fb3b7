/*
 * Keeps one application root alive across scenes: it boots the game, runs its main loop and
 * handles app-wide errors, reboots and quitting. Awake makes this object the singleton and hides
 * menus. Start waits a few frames, loads CommonAssets additively and calls StartBootLoad. The
 * BootLoad callback either reboots or creates the GKJ1 game, sets m_bInitEnd and fades to the logo
 * scene. Update steps GKJ1Core, the game once m_bInitEnd is set, and graphics. RebootInternal
 * clears m_bInitEnd, reloads the Reboot scene and repeats the boot load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using Unity.Widget;

public class AppCore : MonoBehaviour
{
    /// <summary>
    /// The three Nitro graphics fields and bgCamera are passed to GKJ1.Initialize after a
    /// successful boot; bgCamera is replaced by CreateBackgroundCamera in Start.
    /// </summary>
    public NitroGraphic2D NitroGraphic2D_A;
    public NitroGraphic2D NitroGraphic2D_B;
    public NitroGraphic3D NitroGraphic3D;
    public Camera bgCamera;

    public GKJ1Core GKJ1core;

    Graphics graphics;

    /// <summary>
    /// チュートリアル設定やゲット絵、おまけモード設定
    /// </summary>
    GameObject tutorialObj;

    /// <summary>
    /// SEの「ゲットした絵を目次に記録する」設定用オブジェクト
    /// </summary>
    GameObject seOnMemoryObj;


    /// <summary>
    /// Stays null until the first successful boot, so OnApplicationQuit, RebootInternal and PlaySE
    /// check it before use.
    /// </summary>
    private GKJ1 m_app = null;

    /// <summary>
    /// Set only by the boot callback and cleared by RebootInternal; Update_ calls m_app.NitroMain
    /// only while it is true, and IsReady reports it.
    /// </summary>
    private bool m_bInitEnd = false;

    static public AppCore SharedInstance { get; private set; }

    public static bool IsReady { get { return ((SharedInstance != null) && (SharedInstance.m_bInitEnd)); } }

    /// <summary>
    /// Dereferences SharedInstance directly, so reading it before Awake has run throws a
    /// NullReferenceException.
    /// </summary>
    public static GKJ1 gkj1 { get { return SharedInstance.Gkj1; } }

    public bool IsLaunchFromBoot { get; private set; }

    public AppErrorType ErrorType { get; private set; }

    public static string DeviceModel { get { return SystemInfo.deviceModel; } }

    public static bool IsWideScreen { get; private set; }

    public LocalData LocalData { get; private set; }
    public Net.LocalizeManager LocalizeManager { get; private set; }
    public GKJ1 Gkj1 { get { return m_app; } }
    public OptionalDataManager OptionalData { get; private set; }

    /// <summary>
    /// Always false and ignores assignment, so DispNowLoading never returns early.
    /// </summary>
    public static bool IsBatchMode { get { return false; } set { ; } }

    private void Awake()
    {
        //////--- モジュールのロード前に行うことを書く。---////////
        //チュートリアル設定やゲット絵、おまけモード設定はAwakeでやらないと
        //システムが動いて、各メニューが見えてしまう事がある
        Tutorial[] tutorials   = GetComponentsInChildren<Tutorial>(true);
        // Index 0 of the children found with inactive ones included; with no Tutorial child this
        // throws. The object and SEOnMemory stay hidden until the boot callback re-enables them.
        tutorialObj            = tutorials[0].gameObject;
        tutorialObj.SetActive(false);
        
        seOnMemoryObj = GameObject.Find("SEOnMemory");
        seOnMemoryObj.SetActive(false);

        graphics = new Graphics();
        GKJ1core = new GKJ1Core();

        Input.multiTouchEnabled = false;

        Application.targetFrameRate = 60;

        // A second AppCore, such as one from a reloaded scene, destroys itself so that only the
        // first stays as SharedInstance and survives scene loads.
        if (SharedInstance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        SharedInstance = this;
        DontDestroyOnLoad(gameObject);

        // The scene name is compared case-insensitively with the Boot enum name.
        IsLaunchFromBoot = SceneManager.GetActiveScene().name.ToLower() == SceneName.Boot.ToString().ToLower();

        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeRight = true;

        Resolution res = Screen.currentResolution;
        // The long side is divided by the short side, so orientation does not matter: 1920x1080
        // gives 1.777… and counts as wide, while 1024x768 gives 1.333… and does not.
        float aspect = (res.width > res.height) ? (float)res.width / res.height : (float)res.height / res.width;
        IsWideScreen = (aspect >= 1.7734375f);

        m_bInitEnd = false;
    }

    private IEnumerator Start()
    {
        LocalData = new LocalData();
        LocalizeManager  = new Net.LocalizeManager();
        OptionalData = new OptionalDataManager();
        
        // Waits one frame before creating the camera and loading CommonAssets additively, and one
        // more before the boot load starts.
        yield return null;
        // The camera is created before CommonAssets loads so a black clear is in place underneath
        // every other camera.
        CreateBackgroundCamera();

        KeyChainBinding.Init(ElbeRix.Unity.MCSystem.PermanentDirectoryPath, ClientDefine.KeyAndroidKeyChain);
        SceneManager.LoadScene((int)SceneName.CommonAssets, LoadSceneMode.Additive);

        yield return null;
        StartBootLoad();
    }

    private void CreateBackgroundCamera()
    {
        bgCamera = new GameObject(
            "OuterCamera", new System.Type[] { typeof(Camera) }
        ).GetComponent<Camera>();

        bgCamera.orthographic = true;
        // Integer division of Screen.width, so a 1125-pixel width gives a size of 562.
        bgCamera.orthographicSize = Screen.width / 2;
        // The lowest possible depth makes it render before every other camera. With cullingMask 0
        // it draws no objects and only clears the screen to black.
        bgCamera.depth = float.MinValue;
        bgCamera.clearFlags = CameraClearFlags.SolidColor;
        bgCamera.backgroundColor = Color.black;
        bgCamera.cullingMask = 0;
        bgCamera.useOcclusionCulling = false;

        // Parented to this object, so it survives scene loads with it.
        bgCamera.transform.parent = transform;
        bgCamera.transform.localPosition = Vector3.zero;
    }

    public void Reboot()
    {
        SoundControl.SharedInstance.Stop();
        // Input stays locked through the reload and is unlocked again by StartBootLoad.
        MCUIManager.SharedInstance.LockInput = true;

        StartCoroutine(RebootInternal());
    }

    IEnumerator RebootInternal()
    {
        m_bInitEnd = false;
        // m_bInitEnd is cleared first, so during this 0.2 s wait and the scene load Update_ no
        // longer calls into the game.
        yield return new WaitForSeconds(0.2f);

        ClearMemoryCache();

        // The Reboot scene is loaded in single mode and replaces the loaded scenes. This object
        // stays because of DontDestroyOnLoad.
        AsyncOperation async = SceneManager.LoadSceneAsync((int)SceneName.Reboot);
        while (!async.isDone) yield return null;

        // A first boot that failed has made no game yet.
        if (m_app != null) m_app.Reboot();
        // Collect, run pending finalizers, then collect again, so objects freed by those
        // finalizers are also reclaimed.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        StartBootLoad();
    }

    private void StartBootLoad()
    {
        InitFrameRate();
        MCUIManager.SharedInstance.ForceUnlockInput();
        TouchScreen.Initialize(1024f, 768f);
        Graphics.Initialize();
        
        // Any BootLoad left from an earlier boot is destroyed, and a fresh component runs each
        // attempt.
        var bootLoad = GetComponent<BootLoad>();
        if (bootLoad != null)
            GameObject.Destroy(bootLoad);

        bootLoad = gameObject.AddComponent<BootLoad>();
        bootLoad.Run(
            bError =>
            {
                // On failure the whole boot repeats: Reboot reloads the Reboot scene and calls
                // StartBootLoad again.
                if (bError)
                {
                    Reboot();
                    return;
                }

                //ここから起動準備OK
                m_bInitEnd = true;

                // These objects were hidden in Awake; they are shown only after the boot has
                // succeeded.
                tutorialObj.SetActive(true);
                seOnMemoryObj.SetActive(true);
                m_app = new GKJ1();
                m_app.Initialize(NitroGraphic2D_A, NitroGraphic2D_B, NitroGraphic3D, bgCamera);

                // Two arguments: the fade colour and 2. The logo scene opens only when the
                // fade-out ends.
                StepFade.Out(Color.black, 2).FadeEndEvent += () =>
                {
                    ScreenNavigator.SharedInstance.GoToSceneLogo(null);
                };
            }
        );
    }

    private IEnumerator WaitForSplashScreen()
    {
        yield return new WaitWhile(() => SplashScreen.isFinished == false);

        m_bInitEnd = true;
    }

    public void DeleteLocalSaveData(bool bDeleteDir = false)
    {
        // DeleteFile(false) always runs, and DeleteFile(true) also runs when bDeleteDir is set. A
        // new LocalData then replaces the old one, so later reads do not use the earlier instance.
        LocalData.DeleteFile(false);
        if (bDeleteDir)
        {
            LocalData.DeleteFile(true);
        }
        LocalData = new LocalData();
    }

    public void ClearLocalCache()
    {
        ClearMemoryCache();
    }

    private void ClearMemoryCache()
    {
    }

    public void InitFrameRate()
    {
        // Only 60 or 30 are chosen, which Update relies on: 60 / 60 runs one main-loop step per
        // frame and 60 / 30 runs two. OptionDialog calls this again when the low-spec setting
        // changes.
        int frameRate = 60;
        // 設定データがセットされている場合、LowSpecに応じてフレームレートを変更
        if (SaveData.System != null && SaveData.System.IsLowSpecMode)
        {
            frameRate = 30;
        }
        Application.targetFrameRate = frameRate;
    }

    public void SetError(AppErrorType type, System.Action willStartRebootProc = null)
    {
        // Any value other than None stops Update from stepping the main loop from the next frame
        // on.
        ErrorType = type;

        var text = Localization.Get("AppError_" + type.ToString());

        if (type == AppErrorType.LackOfLocalStorage)
        {
            string undefKey = "AppError_LackOfLocalStorage_Android";
            text = Localization.Get(undefKey);

            // This check relies on Localization.Get returning the key itself when no entry exists;
            // in that case the built-in message is used.
            if (text == undefKey)
            {
                text = "ローカルストレージ容量が足りません。\n容量を確保して下さい。";
            }

            var dialog = SystemDialog.Open(text, Dialog.ButtonTypes.OK);
            dialog.OnCloseEvent += (tapButton) =>
            {
                MCUIManager.SharedInstance.LockInput = true;
                // Invoked by method name, so the string must match AppQuit. The 0.5 s delay comes
                // after input has been locked.
                Invoke("AppQuit", 0.5f);
            };
        }
        else
        {
            // With no buttons, this dialog cannot be closed by the user.
            SystemDialog.Open(text, Dialog.ButtonTypes.None);
        }
    }

    private void AppQuit()
    {
        Application.Quit();
    }

    public static void DispNowLoading(bool bOn)
    {
        if (IsBatchMode) return;
        MCUIManager.SharedInstance.LockInput = bOn;
    }

    private void Update()
    {
        if (ErrorType != AppErrorType.None) return;

        // Example: at a targetFrameRate of 30 the loop runs twice with frameNum 0 and 1.
        for (int i = 0; i < 60 / Application.targetFrameRate; i++)
        {
            Update_(i);
        }
    }

    private void Update_(int frameNum)
    {
        // Dialog.Open sets this flag and Dialog.OnDispose clears it, so while a dialog is open the
        // whole step, including graphics, is skipped.
        if (GKJ1Core.IsNitroMainLoopPause) {
            return;
        }
        GKJ1core.UpdateMainLoop(frameNum);

        if (m_bInitEnd)
        {
            m_app.NitroMain();
        }

        graphics.OnUpdate();
    }

    public static void PlaySE(int soundID)
    {
        // Plays through Gkj1, so before the boot has made it (the Preboot dialog) it is silent.
        if (SharedInstance == null || SharedInstance.Gkj1 == null) return;
        AppCore.SharedInstance.Gkj1._Gkj1Sound.SePlay(soundID, 0, -1, -1, -1);
    }

    /// <summary>
    /// デバッグ用：ネット接続情報を取得・整形
    /// </summary>
    private string GetInternetReachabilityStatus()
    {
        switch(Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                return "NotReachable";
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return "ReachableViaCarrierDataNetwork";
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return "ReachableViaLocalAreaNetwork";
        }
        return "no status";
    }

    private void OnApplicationQuit()
    {
        // Null when no boot has succeeded yet.
        if (m_app != null) m_app.OnAppQuit();
    }

    public void ExecuteResourcesUnload()
    {
        StartCoroutine(_ExecuteResourcesUnload());
    }

    private IEnumerator _ExecuteResourcesUnload()
    {
        // The coroutine waits until the unload has finished before collecting.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
    }
}
