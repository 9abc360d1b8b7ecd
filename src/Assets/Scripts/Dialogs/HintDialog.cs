/*
 * Shows a list of clue items, unlocking them one at a time for coins. The context gives the
 * messages and the unlocked counts, and items past the message count stay hidden. Initialize binds
 * each item to its index, registers an unlock callback and sizes the panel through UpdateList;
 * WillClose unregisters the callbacks and stops the dot animation. An unlock spends the item's
 * cost, raises both counts, resizes the list and refreshes the lock states. When the previous
 * count is zero, opening first flies a brain image to the centre and wobbles it before the panel
 * scales in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintDialogContext : DialogContext
{
    /// <summary>
    /// Count is the number of unlocked clues, and PrevCount of zero selects the brain intro in
    /// DoOpenAction.
    /// </summary>
    public HintDialogContext(string[] messages, int count = 0, int prevCount = 0, string from = null) : base(from)
    {
        this.Count = count;
        this.PrevCount = prevCount;
        this.Messages = messages;
    }

    public string[] Messages { get; private set; }

    public int PrevCount { get; private set; }

    public int Count { get; private set; }
}

public class HintDialog : DialogBase<HintDialogContext>
{
    public override DialogType DialogType
    {
        get { return DialogType.HintDialog; }
    }

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private VerticalLayoutGroup layoutGroup;

    [SerializeField]
    private HintItem[] items;

    [SerializeField]
    private DotAnimation dotAnim;

    [SerializeField]
    private GameObject brain;

    [SerializeField]
    private Sprite brainSprite;

    // 上一个showbrain的数量
    private int prevCount;

    // 当前showbrain的数量
    private int currentCount;

    // 是否第一次show多看一步
    private bool isFirstEnter;

    private string[] messages;

    private Sequence sizeTweener;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        prevCount = dialogContext.PrevCount;
        currentCount = dialogContext.Count;
        messages = dialogContext.Messages;
        isFirstEnter = false;

        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            item.SetData(i, messages);
            // The lambda captures the per-iteration local item, so each callback passes its own
            // item.
            item.RegisterCallback(() => OnItemRequireUnlocked(item));
        }

        UpdateList();

        closeButton.onClick.AddListener(OnCloseClicked);

        dotAnim.Play();
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_brainview_show");
    }

    protected override void WillClose()
    {
        closeButton.onClick.RemoveAllListeners();
        foreach (var item in items)
        {
            item.UnRegisterCallback();
        }

        dotAnim.Stop();

        base.WillClose();
    }

    private void UpdateList()
    {
        int visibleCount = 0;
        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            if (i < messages.Length)
            {
                // Shows one item more than are unlocked: with currentCount 2, items 0, 1 and 2 are
                // visible, and item 2 is the next locked one.
                var show = i <= currentCount;
                item.gameObject.SetActive(show);
                if (show)
                {
                    ++visibleCount;
                }
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        // Panel height is capped at three rows. For example, with item height 100, spacing 10 and
        // 5 visible items, the height is 3*100 + 10*2 = 320 plus the top and bottom padding.
        int visibility = Mathf.Min(visibleCount, 3);

        var itemsHeight = items[0].MyTransform.sizeDelta.y * visibility + layoutGroup.spacing * (visibility - 1);

        var viewTargetHeightValue = itemsHeight + layoutGroup.padding.top + layoutGroup.padding.bottom;

        // Only the height tweens, over 0.4 s from its current value, and the width is held fixed.
        var saveWidth = this.viewRectTransform.sizeDelta.x;
        
        DOTween.To(() => this.viewRectTransform.sizeDelta.y, (height) =>
        {
            this.viewRectTransform.sizeDelta = new Vector2(saveWidth, height);
        }, viewTargetHeightValue, 0.4F);
    }

    protected override void DoOpenAction()
    {
            if (prevCount == 0)
            {
                // Vector3.forward is (0,0,1), so the panel has zero width and height until the
                // last step scales it back to originViewScaleValue.
                this.viewRectTransform.localScale = Vector3.forward;
                var anim = Object.Instantiate(brain, mainPanel.transform);
                anim.GetComponent<Image>().sprite = this.brainSprite;
                anim.transform.position = brain.transform.position;
                anim.SetActive(true);
                var start = brain.transform.position;
                // mid is halfway between the brain and the world origin. The path arcs 1.5 units
                // above mid through 20 smoothed points and ends at the origin.
                var mid = (start + Vector3.zero) * 0.5f;
                var waypoints = PathGenerator.GetSmoothPoints(new Vector3[]
                {
                    start,
                    mid + Vector3.up * 1.5f,
                    Vector3.zero,
                }, 20);
                tweener = DOTween.Sequence();
                tweener.Append(anim.transform.DOPath(waypoints.ToArray(), 0.5f, PathType.Linear).SetEase(Ease.InSine));
                tweener.Join(anim.transform.DOScale(2f, 0.5f).SetEase(Ease.InSine));
                // Six alternating squash and stretch steps of 0.18 s each, then a shrink to zero
                // in 0.1 s.
                tweener.Append(anim.transform.DOScale(new Vector3(2.3f, 1.7f, 1f), 0.18f));
                tweener.Append(anim.transform.DOScale(new Vector3(1.7f, 2.3f, 1f), 0.18f));
                tweener.Append(anim.transform.DOScale(new Vector3(2.2f, 1.8f, 1f), 0.18f));
                tweener.Append(anim.transform.DOScale(new Vector3(1.8f, 2.2f, 1f), 0.18f));
                tweener.Append(anim.transform.DOScale(new Vector3(2.2f, 1.8f, 1f), 0.18f));
                tweener.Append(anim.transform.DOScale(new Vector3(1.8f, 2.2f, 1f), 0.18f));
                tweener.Append(anim.transform.DOScale(Vector3.zero, 0.1F));
                // Lock states refresh just before the panel scales back in.
                tweener.AppendCallback(() => OpenHintClicked());
                tweener.Append(this.viewRectTransform.DOScale(this.originViewScaleValue, 0.25F));
            }
            else
            {
                base.DoOpenAction();
                EnterHintDialog();
            }
    }

    private void OnItemRequireUnlocked(HintItem item)
    {
        bool hasUnlock = false;
        var cost = item.CostCoins;
        // With too few coins nothing is spent, and ClickBrain is dispatched with false.
        if (CurrencyManager.CoinCount >= cost)
        {
            // Reached when every clue is already unlocked; it returns before dispatching the event
            // or recording analytics.
            if (this.currentCount >= this.messages.Length)
            {
                Reg.PlatformAPI.ShowToast("Can not find available clue.");
                return;
            }
            hasUnlock = true;
            CurrencyManager.SubCoins(cost, true);
            // prevCount moves with currentCount, though only DoOpenAction reads it.
            prevCount++;
            currentCount++;
            UpdateList();
            OpenHintClicked();
        }

        // Carries true only after a successful unlock.
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickBrain, hasUnlock);
        FirebaseAnalyticsUtil.recordUserBehavior("Play_brainview_coin");
    }

    private void OpenHintClicked()
    {
        {
            for (int i = 0; i < items.Length; i++)
            {
                isFirstEnter = false;
                var item = items[i];
                if (i < messages.Length)
                {
                    // An index below currentCount is unlocked: with currentCount 2, items 0 and 1
                    // unlock and item 2 stays locked.
                    item.SetLockState(i < currentCount, 0f);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }


    private void EnterHintDialog()
    {
        {
            for (int i = 0; i < items.Length; i++)
            {
                isFirstEnter = false;
                var item = items[i];
                if (i < messages.Length)
                {
                    // Same rule as in OpenHintClicked, applied through LockState when the dialog
                    // opens without the brain intro.
                    item.LockState(i < currentCount);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnCloseClicked()
    {
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Play_brainview_close");
    }
}
