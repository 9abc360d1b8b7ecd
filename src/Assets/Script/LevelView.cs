/*
 * Sets up and runs one level screen. OnCreate stores the progress info, hands it to the first
 * input device, subscribes to two mini-story events and announces the level is ready. It then may
 * show the rate dialog or the door hint animation, preloads ads the user strategy asks for and
 * reports the level entry; OnDispose undoes the subscriptions and clears hints. A story item sent
 * to the bag is shown through a Clues instance whose callbacks either tween it into the next bag
 * slot or snap it to a scaled centre. A later element request tweens a collected item to its use
 * pose and passes it on. The fields myStory, targetPosition, targetScale, itemCount and tweener
 * carry state between these steps.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelView : MonoBehaviour
{
    [SerializeField]
    private InputDevice[] inputDevices;

    [SerializeField]
    private Door door;

    [SerializeField]
    private Image[] items;
    [SerializeField]
    private Clues clues;
    [SerializeField]
    Sprite bagBg_1;
    [SerializeField]
    Sprite bagBg_2;

    private int currentLevelOrder;

    private LevelProgressInfo currentProgressInfo;

    /// <summary>
    /// Items that have reached the bag; ItemMove adds them and SetStoryItem searches them by
    /// ElementName.
    /// </summary>
    private List<MiniStoryElement> miniStoryElements = new List<MiniStoryElement>();
    
    /// <summary>
    /// Index of the next bag slot in items; GetStoryItem reads the slot before incrementing, so the
    /// first item goes to items[0].
    /// </summary>
    private int itemCount;

    private Vector3 targetPosition;
    private Vector3 targetScale;
    /// <summary>
    /// Length the longer side of an item is scaled to in ItemCluesMove, e.g. sizeDelta 400x100
    /// gives scale 200/400 = 0.5.
    /// </summary>
    private float preferNorm = 200f;
    /// <summary>
    /// Shared by ItemMove and SetStoryItem; SetStoryItem kills any running sequence before starting
    /// its own.
    /// </summary>
    private Sequence tweener;
    private MiniStoryElement myStory;
    /// <summary>
    /// Order matters: the info and level order must be set before ConfigUI and the later steps that
    /// read currentLevelOrder, and listeners are registered before LevelIsReady is dispatched.
    /// </summary>
    public void OnCreate(LevelProgressInfo info)
    {
        this.currentProgressInfo = info;
        currentLevelOrder = this.currentProgressInfo.LevelOrder;
        ConfigUI();
        RegEvents();
        Reg.EventDispatcher.DispatchEvent(AppEventType.LevelIsReady, currentLevelOrder);
        TryShowRateUs();
        TryShowTryOpenAnim();
        LoadAd();
        var levelName = GameData.GetLevelName(currentLevelOrder);
        Reg.PlatformAPI.ReportRealTimeEvent("level_enter", levelName, string.Empty);
        UserBehaviorUtil.TrackUserBehavior("game", "level_enter", levelName);
    }

    public void OnDispose()
    {
        RemoveEvents();
        HintManager.Clear();
    }

    private void RegEvents()
    {
        // Handlers are bound by method name, so GetStoryItem and SetStoryItem must keep these
        // names and their event parameter types.
        Reg.EventDispatcher.AddEventListener(AppEventType.MiniStory_SendToBag, "GetStoryItem", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.MiniStory_NeedElement, "SetStoryItem", this);
    }

    private void RemoveEvents()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.MiniStory_SendToBag, "GetStoryItem", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.MiniStory_NeedElement, "SetStoryItem", this);
    }

    void ConfigUI()
    {
        inputDevices[0].SetData(currentProgressInfo);

    }
    private void TryShowRateUs()
    {
        if (UserStrategy.IsShowRateUs(currentLevelOrder))
        {
            var context = new RateUsDialogContext("is_guide_rateus");
            DialogManager.ShowDialog(DialogType.RateUsDialog, context);
        }
    }

    void LoadAd()
    {
        // The free hint ad is loaded only when none is loaded yet and the strategy shows the free
        // hint button for this level.
        if (!AppHintRewardAd.FreeHint.IsLoaded()
        && UserStrategy.ShouldShowFreeHintBtn(currentLevelOrder))
        {
            Reg.PlatformAPI.PrintLog("FreeHint  LoadAd");
            AppHintRewardAd.FreeHint.LoadAd();
        }

        if (UserStrategy.ShouldShowLevelClearAd(currentLevelOrder))
        {
            AppHintRewardAd.LevelClear.LoadAd();
        }

        if (UserStrategy.IsChapterEnd(currentLevelOrder))
        {
            AppHintRewardAd.ChapterClear.LoadAd();
        }

        if (UserStrategy.ShouldLoadInterstialAdLevel(currentLevelOrder))
        {
            AppInterstialAd.LoadAd(2);
        }
    }

    public void OnGameOver()
    {
        if (this.door != null)
        {
            this.door.Open(true);
        }
    }

    public bool AppendHintLetter(int index, char letter)
    {
        // Short-circuits to false when no InputDevicePanel instance exists.
        return null != InputDevicePanel.Instance && InputDevicePanel.Instance.AppendHintLetter(index, letter);
    }

    public void RevealHint(HintAnim hintAnim, int index, Vector3 fromPosition)
    {
        if (null != InputDevicePanel.Instance)
        {
            InputDevicePanel.Instance.RevealHint(index, fromPosition);
        }
        // The hint animation is sized to a square as wide as the first input device and flies from
        // fromPosition to that device.
        var deviceTransform = inputDevices[0].GetComponent<RectTransform>();
        hintAnim.MyTransform.sizeDelta = new Vector3(deviceTransform.sizeDelta.x, deviceTransform.sizeDelta.x);
        hintAnim.StartWith(fromPosition, deviceTransform.position, null);
    }

    void OnApplicationQuit()
    {
        UserBehaviour.Instance.RecordCurrentStatus();
    }

    private void OnApplicationPause(bool pause)
    {
        // Status is recorded only when the app goes to the background, not when it resumes.
        if (pause)
        {
            UserBehaviour.Instance.RecordCurrentStatus();
        }
    }
    private void TryShowTryOpenAnim()
    {
        // Only on level 1, with no level passed yet and the guide-animation flag unset; the flag
        // is not written here.
        if (currentLevelOrder == 1
        && GameData.MaxPassedLevel == 0
        && !CPlayerPrefs.GetBool("is_guide_anim_shown", false))
        {
            this.door.ShowTryOpenAnim();
        }
    }

    void GetStoryItem(AppEvent<MiniStoryElement> evt)
    {
        // Events with no element or no target object are ignored, so itemCount only counts
        // accepted items.
        if (evt.Data == null || null == evt.Data.target)
            return;
        myStory = evt.Data;
        targetPosition = items[itemCount].transform.position;
        targetScale = myStory.getScale;

        ShowItem();
        itemCount++;
    }

    void SetStoryItem(AppEvent<string> evt)
    {
        if (miniStoryElements.Count == 0)
            return;
        GameObject moveItem = null;
        int index = itemCount > 0 ? itemCount : 1;
        moveItem = miniStoryElements[index - 1].target;

        string targetItemName = evt.Data;
        // Every element whose name matches gets a sequence; because tweener is shared, a later
        // match kills the earlier match's sequence.
        foreach (var item in miniStoryElements)
        {
            if (item.ElementName == targetItemName)
            {
                if (tweener != null)
                {
                    tweener.Kill();
                    tweener = null;
                }
                tweener = DOTween.Sequence();

                // Move, scale and rotation run in parallel over 0.5 s.
                tweener.Append(item.target.transform.DOMove(item.usePosition, 0.5f));
                tweener.Join(item.target.transform.DOScale(item.useScale, 0.5f));
                tweener.Join(item.target.transform.DORotate(item.useRotation.eulerAngles, 0.5f, RotateMode.Fast));

                tweener.OnComplete(
                    () =>
                    {
                        // Removing the Canvas drops the sorting override ItemMove added before the
                        // item is handed to the interactive side.
                        Destroy(item.target.GetComponent<Canvas>());

                        Reg.EventDispatcher.DispatchEvent(AppEventType.MiniStory_SendToInteractive, item);
                    }
                );
            }
        }
    }

    /// <summary>
    /// Runs from the clue's onDestory callback and acts on myStory, the most recently received
    /// item; the item is added to miniStoryElements only here, so SetStoryItem cannot find it
    /// earlier.
    /// </summary>
    void ItemMove(Vector3 targetPos,Vector3 scale)
    {
        var story = myStory.target;

        Canvas canvas = story.GetComponent<Canvas>();
        // Overrides sorting so the item draws above its surroundings while it flies to the bag.
        canvas.overrideSorting = true;
        canvas.sortingOrder = 2;
        miniStoryElements.Add(myStory);
        Debug.Log(targetPos);

        tweener = DOTween.Sequence();
        tweener.Append(story.transform.DOMove(targetPos, 0.5f));
        tweener.Join(story.transform.DOScale(scale, 0.5f)).OnComplete(
            () =>
            {
                items[0].sprite = bagBg_2;
                if (!CPlayerPrefs.GetBool("is_all_guides_completed", false))
                {
                    // GetHingeItem is dispatched only until the all-guides-completed flag is set.
                    Reg.EventDispatcher.DispatchEvent(AppEventType.GetHingeItem);
                }

            });
    }

    /// <summary>
    /// Alternative path from the clue's onMove: no tween; the item is scaled from its current
    /// sizeDelta, measured before SetNativeSize, and placed at the world origin.
    /// </summary>
    private void ItemCluesMove()
    {
        var story = myStory.target;
        //说明使用了UI层

        Canvas canvas = story.GetComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 2;
        RectTransform rt = story.GetComponent<RectTransform>();
        Vector2 vec = rt.sizeDelta;
        float max = vec.x > vec.y ? vec.x : vec.y;
        var scale = preferNorm / max;
        story.GetComponent<Image>().SetNativeSize();
        story.transform.localScale = new Vector3(scale, scale, scale);
        story.transform.position = new Vector3(0, 0, 0);
        items[0].sprite = bagBg_2;
    }

    /// <summary>
    /// 展示得到的奥秘
    /// </summary>
	void ShowItem()
    {
        // The callbacks read targetPosition and targetScale when they fire, not when they are
        // attached, so a newer item arriving first changes where this one goes.
        Clues clue = Instantiate<Clues>(clues, transform);
        clue.onDestory += delegate { ItemMove(targetPosition, targetScale); };
        clue.onMove += delegate { ItemCluesMove(); };

        Sprite sp = myStory.target.GetComponent<Image>().sprite;
        clue.ShowClue(sp);
    }

}
