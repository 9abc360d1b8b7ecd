/*
 * Unity-side bridge to a Java ad class on Android. Load, show and status queries are forwarded as
 * static Java calls. The Java side reports ad events by calling the public On* methods with a view
 * id string, and these route to callbacks registered per view id. On other platforms no Java class
 * is created, so the calls do nothing and the queries return false or null. Awake publishes the
 * instance through the static Instance property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// extention for Unity
public class AndroidAdBridge : MonoBehaviour {
  public static AndroidAdBridge Instance { get; private set; }
  private AndroidJavaClass adBridgeClass;

  /// <summary>
  /// Each dictionary holds one callback per view id; registering again for the same id replaces the
  /// previous callback.
  /// </summary>
  private Dictionary<int, Action> adLoadedActions;
  private Dictionary<int, Action> adRewardedActions;
  private Dictionary<int, Action> adClickedActions;
  private Dictionary<int, Action> adClosedActions;
  private Dictionary<int, Action> adFailureActions;

  private void Awake() {
    Instance = this;

    // The dictionaries are created before the hand-off to AppHintRewardAd below, so any
    // registration made during that call finds them ready.
    adLoadedActions = new Dictionary<int, Action>();
    adRewardedActions = new Dictionary<int, Action>();
    adClickedActions = new Dictionary<int, Action>();
    adClosedActions = new Dictionary<int, Action>();
    adFailureActions = new Dictionary<int, Action>();

    if (Application.platform == RuntimePlatform.Android) {
      adBridgeClass = new AndroidJavaClass("com.escape.room.door.word.prison.puzzle.adventure.adbridge.UnityAdBridge");
    }

    VideoController.Instance.Setup();
    AppHintRewardAd.RegisterAllAdCallbacks(this);
  }

  public void LoadAd(int viewId) {
    if (adBridgeClass != null) {
      adBridgeClass.CallStatic("loadAd", viewId);
    }
  }

  public void ShowAd(int viewId) {
    if (adBridgeClass != null) {
      adBridgeClass.CallStatic("showAd", viewId);
    }
  }

  public bool IsAdLoaded(int viewId) {
    if (adBridgeClass != null) {
      return adBridgeClass.CallStatic<bool>("isAdLoaded", viewId);
    }
    return false;
  }

  public bool IsAdLoadedWhenShow(int viewId) {
    if (adBridgeClass != null) {
      return adBridgeClass.CallStatic<bool>("isAdLoadedWhenShow", viewId);
    }
    return false;
  }

  public bool IsLoadAdOnVideoClose(int viewId) {
    if (adBridgeClass != null) {
      return adBridgeClass.CallStatic<bool>("isLoadAdOnVideoClose", viewId);
    }
    return false;
  }

  public string GetTransferFlowAds() {
    if (adBridgeClass != null) {
      return adBridgeClass.CallStatic<string>("getTransferFlowAds");
    }
    return null;
  }

  void OnKeywordCallback(string keyword) {
    // Stores the keyword and saves right away.
    CPlayerPrefs.SetString("launcher_keyword", keyword);
    CPlayerPrefs.Save();
  }

  public void OnReUpdate() {
    Reg.PlatformAPI.GetConfigString(true);
  }

  public void OnInstantWakeInvoke() {
    // The 100-coin welcome-back dialog appears only while the claimed flag is false. Setting the
    // flag afterwards makes later calls do nothing for as long as it stays true.
    if (!Reg.isWelcomRewardClaimed && Reg.PlatformAPI.IsShowWelcomReward()) {
      DialogManager.ShowDialog(DialogType.FreeCoinsClamDialog, new FreeCoinsClamDialogContext {
        coins = 100,
        type = FreeCoinsType.Welcomback
      }, DialogShowOption.STACK);

      Reg.isWelcomRewardClaimed = true;
    }
  }

  public void OnAdLoaded(string viewIdString) {
    // The view id arrives as a decimal string, and a non-numeric value makes int.Parse throw. An
    // id with no registered callback is ignored.
    int viewId = int.Parse(viewIdString);
    Action action = adLoadedActions.ContainsKey(viewId) ? adLoadedActions[viewId] : null;
    if (action != null) {
      action();
    }
  }

  public void OnAdRewarded(string viewIdString) {
    int viewId = int.Parse(viewIdString);
    Action action = adRewardedActions.ContainsKey(viewId) ? adRewardedActions[viewId] : null;
    if (action != null) {
      action();
    }
  }

  public void OnAdClicked(string viewIdString) {
    int viewId = int.Parse(viewIdString);
    Action action = adClickedActions.ContainsKey(viewId) ? adClickedActions[viewId] : null;
    if (action != null) {
      action();
    }
  }

  public void OnAdClosed(string viewIdString) {
    int viewId = int.Parse(viewIdString);
    Action action = adClosedActions.ContainsKey(viewId) ? adClosedActions[viewId] : null;
    if (action != null) {
      action();
    }
  }

  public void OnAdFailure(string viewIdString) {
    int viewId = int.Parse(viewIdString);
    Action action = adFailureActions.ContainsKey(viewId) ? adFailureActions[viewId] : null;
    if (action != null) {
      action();
    }
  }

  public void OnVideoShown() {
    // Background music stops while a video plays and restarts in OnVideoClosed.
    SoundHelper.StopBackgound();
  }

  public void OnVideoClosed() {
    SoundHelper.StartWordBackground();
  }

  public void RegisterAdLoaded(int viewId, Action callback) {
    adLoadedActions[viewId] = callback;
  }

  public void RegisterAdRewarded(int viewId, Action callback) {
    adRewardedActions[viewId] = callback;
  }

  public void RegisterAdClicked(int viewId, Action callback) {
    adClickedActions[viewId] = callback;
  }

  public void RegisterAdClosed(int viewId, Action callback) {
    adClosedActions[viewId] = callback;
  }

  public void RegisterAdFailure(int viewId, Action callback) {
    adFailureActions[viewId] = callback;
  }
}
