/*
 * Boots the app from the splash scene: Start fixes input and frame rate, creates the Android
 * platform API, spawns persistent objects and initialises the global managers, then Startup plays
 * a fade and moves to the home scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 闪屏场景的控制器
/// </summary>
public class SplashController : SceneBaseController
{
    [SerializeField]
    private RectTransform myTransform;

    [SerializeField]
    private CanvasGroup group;

    [SerializeField]
    private GameObject[] dontDestroyObjects;

    private void Start()
    {
        group.alpha = 0;

        //禁用多点触控
        Input.multiTouchEnabled = false;

        Reg.ScreenSize = myTransform.sizeDelta;

        Application.targetFrameRate = 60;

        // 初始化 JavaBridge, 安卓登录SDK, 充值SDK
        Reg.PlatformAPI = new AndroidAPI();
        Reg.PlatformAPI.Initialize();

        Reg.ImgSavedPath = Reg.PlatformAPI.GetImageSavePath();

        //不销毁的物体
        if (dontDestroyObjects != null)
        {
            foreach (var item in dontDestroyObjects)
            {
                var obj = Instantiate(item);
                // Renaming to the prefab name drops the (Clone) suffix that Unity adds on
                // Instantiate.
                obj.name = item.name;
                DontDestroyOnLoad(obj);
            }
        }

        BridgeChecker.Check();

        RewardsManager.Init();

        GameData.Init();

        HintManager.Init();

        //新手引导游戏版本检测
        GuideManager.Init();

        Startup();

        /* 游戏初始化 END */
    }

    private void Startup()
    {
        Sequence sequence = DOTween.Sequence();
        // Waits 0.4 s, fades in over 1 s and out over 1 s, so home opens about 2.4 s after Start.
        sequence.AppendInterval(0.4f)
            .Append(group.DOFade(1, 1))
            .Append(group.DOFade(0, 1))
            .OnComplete(() => SceneNavigator.GoHome(TransitionType.None));
    }

    protected override void GoBack()
    {
        //splashController禁止返回
    }
}
