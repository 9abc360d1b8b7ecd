/*
 * Shows the level list as horizontal pages: one LevelList clone for every 12 levels, then a final
 * coming-soon page. It pages by swipe or by the left and right buttons. CurIndex is a 1-based page
 * number shared by every paging path. Each path keeps it within 1..paginalCount+1, moves content
 * to (CurIndex-1)*-1080, and refreshes which page buttons show. Initialize must run first, because
 * it builds the pages and sets paginalCount and CurIndex. Closing, whether by button or escape,
 * also navigates home.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using static Reg;

public class LevelListDialogContext : DialogContext {
    /// <summary>
    /// When true, Initialize opens the list one page past the page holding the current level.
    /// </summary>
    public bool IsFinalLevel { get; private set; }

    public LevelListDialogContext(bool isFinalLevel, string from = null)
        : base(from) {
        IsFinalLevel = isFinalLevel;
    }
}

/// <summary>
/// 点击关卡滑动
/// </summary>
public class LevelListDialog : DialogBase<LevelListDialogContext>, IPointerDownHandler, IPointerUpHandler {
    [SerializeField]
    private ScrollRect myScrollRect;
    [SerializeField]
    private LevelList levelList;
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private UnityEngine.UI.Button leftButton;
    [SerializeField]
    private UnityEngine.UI.Button rightButton;
    [SerializeField]
    private GameObject comingSoon;

    public enum MoveDirection {
        None,
        Left,
        Right,
    }

    private MoveDirection direction = MoveDirection.None;

    private float startPointX;
    private float endPointX;

    /// <summary>
    /// Number of level pages, computed in Initialize as the level count divided by 12 and rounded
    /// up.
    /// </summary>
    private int paginalCount = 0;
    /// <summary>
    /// Current page, 1-based; page paginalCount+1 is the coming-soon page.
    /// </summary>
    private int CurIndex = 1;

    public override DialogType DialogType {
        get { return DialogType.LevelListDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        bool isFinalLevel = dialogContext == null ? false : dialogContext.IsFinalLevel;
        // Example: 30 levels gives 30/12 = 2.5, which rounds up to 3 pages.
        paginalCount = Mathf.CeilToInt(GameData.GetLevelsCount() / 12.0f) ;
        viewRectTransform.DOScale(new Vector3(1, 1, 1), 0); //初始化

        for (int i = 0; i < paginalCount; i++) {
            // Each clone is told its page number, starting from 0.
            LevelList clone = Instantiate(levelList, myScrollRect.content); //clone一格关卡界面到ScrollRect的环境中
            clone.Init(i);
        }
        // Added after all level clones, so it becomes the last page, numbered paginalCount+1.
        Instantiate(comingSoon, myScrollRect.content);
        //翻页，滑动动画初始化
        CurIndex = Mathf.CeilToInt(GameData.CurrentLevel / 12.0f);
        // Example: current level 13 gives ceil(13/12) = 2, so page 2. If the current level is the
        // last of 24 and isFinalLevel is set, the page becomes 3, the coming-soon page.
        if (isFinalLevel)
            CurIndex++;
        ShowLeftAndRightButton();
        // A zero duration places the content instantly. Each page is treated as 1080 units wide,
        // so page 3 sits at x = -2160.
        content.DOLocalMoveX((CurIndex - 1) * -1080, 0);
        //关闭按钮点击事件初始化
        closeButton.onClick.AddListener(OnCloseButtonClicked);
        //翻页按钮点击事件初始化
        leftButton.onClick.AddListener(OnLeftButtonClicked);
        rightButton.onClick.AddListener(OnRightButtonClicked);
    }

    protected override void WillClose() {
        // Removes the listeners added in Initialize before the base close logic runs.
        closeButton.onClick.RemoveAllListeners();
        //翻页按钮
        leftButton.onClick.RemoveAllListeners();
        rightButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    protected override void DoOpenAction() {
        // The dialog starts invisible through canvas alpha and becomes visible only when the
        // sequence callback fires, after 0.5 s.
        this.canvasGroup.alpha = 0;
        tweener = DOTween.Sequence();
        tweener.AppendInterval(0.5f);//延时关卡详情的弹出动画，避免与前一个界面动画重叠
        tweener.AppendCallback(() => { canvasGroup.alpha = 1; });//打开窗口
    }
    protected override void DoCloseAction() {

        // Defers the base close animation by 0.5 s, matching the open delay.
        tweener = DOTween.Sequence();
        tweener.AppendInterval(0.5f);//延时关卡详情的弹出动画，避免与前一个界面动画重叠
        tweener.AppendCallback(() => {
            //关闭窗口
            base.DoCloseAction();
        });
    }


    //关闭按钮
    void OnCloseButtonClicked() {
        // Closes the list and returns home with a Blind transition.
        SoundHelper.Button();
        Close();
        SceneNavigator.GoHome(TransitionType.Blind);
        FirebaseAnalyticsUtil.recordUserBehavior("List_head_back");
    }
    /// <summary>
    /// 按下屏幕时获得坐标
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData) {
        Vector2 screenPoint = Input.mousePosition;
        // Takes the screen X from Input.mousePosition, not from eventData.
        startPointX = screenPoint.x;
    }
    /// <summary>
    /// 松开屏幕时获得坐标，并调用MoveToNext方法
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData) {
        Vector2 screenPoint = Input.mousePosition;
        endPointX = screenPoint.x;
        float deltX = endPointX - startPointX;
        // A swipe counts only past 1000 screen pixels. Example: a 1200-pixel drag to the right
        // gives Right, while a 500-pixel drag gives None. MoveToNext still runs for None and snaps
        // the content back to the current page.
        if (Mathf.Abs(deltX) > 1000.0f) {
            if (deltX > 0) {
                direction = MoveDirection.Right;
            } else if (deltX < 0) {
                direction = MoveDirection.Left;
            }
        } else {
            direction = MoveDirection.None;
        }
        MoveToNext();

    }

    private void MoveToNext() {
        // A leftward swipe moves forward a page, up to the coming-soon page. A rightward swipe
        // moves back, down to page 1.
        if (direction == MoveDirection.Left) {
            if (CurIndex < paginalCount + 1) {
                CurIndex++;
            }
        } else if (direction == MoveDirection.Right) {
            if (CurIndex > 1) {
                CurIndex--;
            }
        }
        ShowLeftAndRightButton();
        // The animation runs for any direction, so a short drag settles back to the page's exact
        // offset.
        content.DOLocalMoveX((CurIndex - 1) * -1080, 0.5f);
    }

    public void OnRightButtonClicked() {
        // The right button moves forward, like a leftward swipe, stopping at paginalCount+1.
        if (CurIndex < paginalCount + 1) {
            CurIndex++;
        }
        content.DOLocalMoveX((CurIndex - 1) * -1080, 0.5f);
        ShowLeftAndRightButton();

        FirebaseAnalyticsUtil.recordUserBehavior("List_right");
    }

    public void OnLeftButtonClicked() {
        // The left button moves back, stopping at page 1.
        if (CurIndex > 1) {
            CurIndex--;
        }
        content.DOLocalMoveX((CurIndex - 1) * -1080, 0.5f);
        ShowLeftAndRightButton();

        FirebaseAnalyticsUtil.recordUserBehavior("List_left");
    }

    public override void OnEscapeClose() {
        base.OnEscapeClose();
        // Escape closes through the base logic, then goes home with no transition.
        SceneNavigator.GoHome(TransitionType.None);
    }

    //是否显示翻页按钮 
    private void ShowLeftAndRightButton() {
        // Hides the right button on the coming-soon page and the left button on page 1; both show
        // in between.
        if (CurIndex > paginalCount) {
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(true);
        } else if (CurIndex <= 1) {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
        } else {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }
    }
}
