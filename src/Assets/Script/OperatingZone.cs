/*
 * Builds and manages the grid of letter boxes for a level. Initialize creates the lists and
 * subscribes to price-change events, so it must run before SetInfo. SetInfo stores the progress
 * info, stops the reveal animation, clears the letter order and calls UpdateLetters. UpdateLetters
 * computes three rows of positions, creates one LetterBox per letter at a slot chosen through
 * lettersIndex, adds the bomb, hint and backspace buttons once and fades the boxes in. Button
 * clicks go out through the shared event dispatcher and InputDevicePanel; Dispose destroys the
 * boxes and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OperatingZone : MonoBehaviour
{
    /// <summary>
    /// 所有字母的初始位置和列序
    /// </summary>
    public List<Vector3> letterAnchoredPositions;

    /// <summary>
    /// 字母方格们。自上而下、自左往右
    /// 即：A B C
    ///     D E F
    /// </summary>
    public List<LetterBox> letterBoxes;

    /// <summary>
    /// 所有字母的初始位置
    /// </summary>
    public List<Vector3> letterPositions;

    /// <summary>
    /// 字母方格预置
    /// </summary>
    public LetterBox letterBoxPrefab;

    /// <summary>
    /// 操作区域中心
    /// </summary>
    public RectTransform centerPoint;

    /// <summary>
    /// 每一个方格的大小（不包含顶部图标区）
    /// </summary>
    private Vector2Int letterSize = new Vector2Int(132, 140);

    /// <summary>
    /// 方格行距
    /// </summary>
    private int letterSpace = 15;

    //用于随机分发字母的序列
    public List<int> lettersIndex;

    private int numLetters;
    protected LevelProgressInfo progressInfo;

    //等待操作区展开的过程
    private Sequence tweener;

    [SerializeField]
    private Button bottomButton;
    [SerializeField]
    private Button hintButton;
    [SerializeField]
    private Button backspaceButton;
    private Button NewHintButton;

    /// <summary>
    /// Fixed at 3 by UpdateLetters; BombAndHint reads it, so it relies on being called from inside
    /// UpdateLetters.
    /// </summary>
    private int rowCount;
    /// <summary>
    /// 初始化仅调用一次，所以也不存在GameObject的启用和禁用操作
    /// </summary>
    public virtual void Initialize()
    {
        letterBoxes = new List<LetterBox>();
        letterAnchoredPositions = new List<Vector3>();

        // Handlers are bound by method name, so ChangeFreeBomb and ChangeFreeHint must keep these
        // names.
        Reg.EventDispatcher.AddEventListener(AppEventType.ChangeFreeBomb, "ChangeFreeBomb", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ChangeFreeHint, "ChangeFreeHint", this);

    }



    /// <summary>
    /// Kills the reveal sequence so it does not keep animating destroyed boxes, and removes the
    /// bomb button's listeners.
    /// </summary>
    void OnDestroy()
    {
        //必须清除动画
        if (this.tweener != null)
        {
            this.tweener.Kill();
            this.tweener = null;
        }
        if (this.bottomButton)
        {
            this.bottomButton.onClick.RemoveAllListeners();
        }
    }

    public virtual void Dispose()
    {
        this.letterBoxes.ForEach(
            x =>
            {
                x.Dispose();
                Destroy(x.gameObject);
            }
        );

        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChangeFreeBomb, "ChangeFreeBomb", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChangeFreeHint, "ChangeFreeHint", this);
    }

    /// <summary>
    /// Clearing lettersIndex makes its count differ from any non-zero letter count, so
    /// UpdateLetters builds a fresh order.
    /// </summary>
    public void SetInfo(LevelProgressInfo info)
    {
        this.progressInfo = info;
        if (this.tweener != null)
        {
            this.tweener.Kill();
            this.tweener = null;
        }

        if (this.lettersIndex != null)
        {
            this.lettersIndex.Clear(); //清空，之后重新随机排列
        }
        UpdateLetters();
    }

    /// <summary>
    /// 批量生成方格按钮对象
    /// </summary>
    protected virtual void UpdateLetters()
    {
        // The order is rebuilt only when missing or sized for a different letter count.
        this.numLetters = this.progressInfo.NumLetters;

        letterAnchoredPositions.Clear();
        letterPositions.Clear();

        //先生成随机序列
        if (this.lettersIndex == null || this.lettersIndex.Count != this.numLetters)
        {
            //生成基础字母序列
            this.lettersIndex = Enumerable.Range(0, this.numLetters).ToList();

            //题目要求是有序字母的，则保持序列，否则打乱序列
            if (!progressInfo.KeepLetterOrder)
            {
                var backup = this.lettersIndex[this.lettersIndex.Count - 1];
                this.lettersIndex.Remove(this.lettersIndex[this.lettersIndex.Count - 1]);
                this.lettersIndex.Add(backup);
                this.lettersIndex.Shuffle();
            }

        }

        //先清理原有的方格
        this.letterBoxes.ForEach(
            x =>
            {
                x.Dispose();
                Destroy(x.gameObject);
            }
        );
        this.letterBoxes.Clear();

        //每行的方格数不变，行数变成3

        rowCount = 3;
        // Letters per row is ceil(n/3), e.g. 8 letters give 3 per row and rows of 3, 3 and 2;
        // lastRowNumLetters gets the same value, so the last row starts at the same X as the
        // others.
        int letterCountPerRow = Mathf.CeilToInt(numLetters / 3.0f);
        int lastRowNumLetters = Mathf.CeilToInt(numLetters / 3.0f);

        float startX = CalcStartX(letterCountPerRow);
        float startY = CalcStartY(rowCount);

        var startAnchoredPosition = new Vector3(startX, startY);

        letterAnchoredPositions.Add(startAnchoredPosition);
        // A row start moves down 155 units (140 height + 15 space) and resets X; any other box
        // moves right 147 units (132 + 15). With 3 per row, rows start at i = 0, 3 and 6, and i >=
        // 6 counts as the last row.
        for (var i = 1; i < numLetters; i++)
        {
            if (IsLetterAtRowStart(letterCountPerRow, i))
            {
                if (IsLetterInLastRow(rowCount, letterCountPerRow, i))
                {
                    startX = CalcStartX(lastRowNumLetters);
                }
                else
                {
                    startX = CalcStartX(letterCountPerRow);
                }
                startY -= this.letterSize.y + this.letterSpace;
            }
            else
            {
                startX += this.letterSize.x + this.letterSpace;
            }
            startAnchoredPosition = new Vector3(startX, startY);
            letterAnchoredPositions.Add(startAnchoredPosition);
        }
        //这里直接生成了操作区的按钮们

        for (var i = 0; i < this.numLetters; i++)
        {
            // Box i holds letter i, with LetterInfo index i, but sits at slot lettersIndex[i],
            // which scrambles the display unless the order was kept.
            var randomIndex = this.lettersIndex[i];

            if (i == numLetters - 1)
            {
                // Buttons are created just before the last box; BombAndHint returns at once if
                // NewHintButton exists, so they are built once per component.
                BombAndHint();
            }
            var lb = Instantiate<LetterBox>(this.letterBoxPrefab);

            lb.Initialize();
            lb.SetSize(letterSize);
            lb.SetLetter(LetterInfo.Create(this.progressInfo.Letters[i], i, ColorState.None));

            //原始布置采用一维数组
            //正确布置采用矩阵，这里就需要用到转角标了

            lb.myRectTransform.SetParent(this.centerPoint, false);
            lb.myRectTransform.anchoredPosition = this.letterAnchoredPositions[randomIndex];

            //最终且还是保留了原来的位置
            this.letterPositions.Add(lb.transform.position);
            this.letterBoxes.Add(lb);
        }

        ShowBoxes();

    }

    /// <summary>
    /// Places a column five box widths right of the left edge of the widest layout (maxNumLetter /
    /// rowCount boxes, integer division), holding bomb, hint and backspace buttons stacked 155
    /// units apart.
    /// </summary>
    private void BombAndHint()
    {
        if (this.NewHintButton != null)
        {
            return;
        }
        int maxNumLetter = GameData.GetMaxNumLetter();
        float startX = CalcStartX(maxNumLetter / rowCount);
        float startY = CalcStartY(rowCount);
        var startAnchoredPosition = new Vector3(startX, startY);
        startAnchoredPosition = new Vector3(startAnchoredPosition.x + (this.letterSize.x + this.letterSpace) * 5, startAnchoredPosition.y, startAnchoredPosition.z);

        // bottomButton is replaced by its instance, so later price updates and clicks use the
        // instance; hintButton keeps the template and NewHintButton holds the instance.
        this.bottomButton = Instantiate<Button>(this.bottomButton, centerPoint);
        this.bottomButton.GetComponent<RectTransform>().sizeDelta = this.letterSize;

        this.bottomButton.onClick.AddListener(OnBombClick);
        this.bottomButton.GetComponent<RectTransform>().anchoredPosition = startAnchoredPosition;
        this.bottomButton.GetComponent<BombButton>().UpdatePrice();

        var newItemPosition = new Vector3(startAnchoredPosition.x, startAnchoredPosition.y - this.letterSize.y - this.letterSpace, startAnchoredPosition.z);
        this.NewHintButton = Instantiate<Button>(this.hintButton, centerPoint);
        this.NewHintButton.GetComponent<RectTransform>().sizeDelta = this.letterSize;
        this.NewHintButton.onClick.AddListener(OnHintClicked);
        this.NewHintButton.GetComponent<RectTransform>().anchoredPosition = newItemPosition;

        var backspaceItemPosition = new Vector3(startAnchoredPosition.x, startAnchoredPosition.y - this.letterSize.y * 2 - this.letterSpace * 2, startAnchoredPosition.z);
        Button btnBackspace = Instantiate<Button>(this.backspaceButton, centerPoint);
        btnBackspace.GetComponent<RectTransform>().sizeDelta = this.letterSize;
        btnBackspace.onClick.AddListener(OnBackSpaceClicked);
        btnBackspace.GetComponent<RectTransform>().anchoredPosition = backspaceItemPosition;
    }

    /// <summary>
    /// 方格依次显示
    /// </summary>
    private void ShowBoxes()
    {

        // Each box starts at alpha 0 and scale (0,0,1); all per-box sequences are joined, so the
        // boxes play together: scale to 1 over 0.5 s and fade in over 0.4 s.
        this.tweener = DOTween.Sequence();
        foreach (var lb in this.letterBoxes)
        {
            lb.CanvasGroup.alpha = 0;
            lb.myRectTransform.localScale = Vector3.forward;

            var t = DOTween.Sequence();
            t.Append(lb.myRectTransform.DOScale(1, 0.5f));
            t.Join(lb.CanvasGroup.DOFade(1, 0.4f));
            this.tweener.Join(t);
        }
    }

    /// <summary>
    /// 是否在最后一行 是返回true 否则返回false
    /// </summary>
    /// <param name="rowCount">总行数</param>
    /// <param name="letterCountPerRow">每行字母个数</param>
    /// <param name="letterIndex">字母序列index</param>
    /// <returns>是否在最后一行</returns>
    private bool IsLetterInLastRow(int rowCount, int letterCountPerRow, int letterIndex)
    {
        // E.g. 3 rows of 3: (3-1)*3 = 6, so indices 6 and up are in the last row.
        return (rowCount - 1) * letterCountPerRow <= letterIndex;
    }

    /// <summary>
    /// 计算每行最左边字母的X坐标
    /// 字母在OperationZone坐标系下的坐标系
    /// </summary>
    /// <param name="letterCountPerRow">非最后一行每行字母个数</param>
    /// <returns>X坐标</returns>
    private float CalcStartX(int letterCountPerRow)
    {

        // E.g. 3 boxes: 3*132 + 2*15 = 426 wide, so X = centre - 213 - 7.5 = centre - 220.5.
        int characterContainerWith = letterCountPerRow * letterSize.x + (letterCountPerRow - 1) * letterSpace;

        return (this.centerPoint.position.x - characterContainerWith / 2.0f) - letterSpace / 2.0f;
    }

    /// <summary>
    /// 计算第一行字母的Y坐标
    /// 字母在OperationZone坐标系下的坐标系
    /// </summary>
    /// <param name="rowCount">总行数</param>
    /// <returns>Y坐标</returns>
    private float CalcStartY(int rowCount)
    {
        // E.g. 3 rows: 3*140 + 2*15 = 450 high, so Y = centre + 225 - 70 = centre + 155, the top
        // row's centre.
        int characterContainerHeight = rowCount * letterSize.y + (rowCount - 1) * letterSpace;
        return this.centerPoint.position.y + characterContainerHeight / 2.0f - letterSize.y / 2.0f;
    }

    /// <summary>
    /// 判断当前字母索引是否是在每一行的第一个
    /// </summary>
    /// <param name="letterCountPerRow">每行字母个数</param>
    /// <param name="letterIndex">字母序列字母索引</param>
    /// <returns>是否在行首</returns>
    private bool IsLetterAtRowStart(int letterCountPerRow, int letterIndex)
    {
        return letterIndex % letterCountPerRow == 0;
    }

    public void DisableLetterBoxClick()
    {
        foreach (var lb in this.letterBoxes)
        {
            lb.DisableClick();
        }
    }

    public void EnableLetterBoxClick()
    {
        foreach (var lb in this.letterBoxes)
        {
            lb.EnableClick();
        }
    }

    /// <summary>
    /// 获取所有多余字母
    /// </summary>
    public string GetAllUselessletter()
    {
        var sb = new StringBuilder();
        var loop = this.progressInfo.NumLetters;

        for (var i = 0; i < loop; i++)
        {
            // A letter is kept when it occurs nowhere in Answer; repeats are appended each time.
            var c = progressInfo.Letters[i];

            //并非一定删8-（return * 2)个字，而是
            //berry这样，5个字母，4个答案，那只能删除1个，erry
            if (!progressInfo.Answer.Contains(c))
            {
                sb.Append(c);
            }
        }

        return sb.ToString();
    }

    public void SetUserlessLetters(string uselessLetters, bool isClickBomb = true)
    {
        foreach (var lb in this.letterBoxes)
        {
            // Every box whose letter is in the string is grayed, and every occurrence of that
            // letter is removed from progressInfo.Letters.
            if (!uselessLetters.Contains(lb.LetterInfo.Letter)) continue;
            lb.LetterInfo.state = ColorState.GRAY;
            lb.UpdateUI(isClickBomb);
            this.progressInfo.Letters = this.progressInfo.Letters.Replace(lb.LetterInfo.Letter.ToString(), string.Empty);
        }
        FirebaseAnalyticsUtil.recordUserBehavior("PLAY_Bomb");
    }

    private void ChangeFreeBomb(AppEvent evt)
    {
        bottomButton.GetComponent<BombButton>().UpdatePrice();
    }

    private void ChangeFreeHint(AppEvent evt)
    {
        hintButton.GetComponent<HintButton>().UpdatePrice();
        NewHintButton.GetComponent<HintButton>().UpdatePrice();
    }
    private void OnBombClick()
    {
        // The panel decides whether the bomb fires; the price is refreshed either way. A fired
        // bomb with free bombs left dispatches ClickBomb from the button position; otherwise the
        // click is turned into a hint request.
        var fireOn = InputDevicePanel.Instance.OnBombClicked();
        bottomButton.GetComponent<BombButton>().UpdatePrice();
        if (fireOn)
        {
            if (CurrencyManager.GetFreeBombCount() > 0)
            {
                Reg.EventDispatcher.DispatchEvent(AppEventType.ClickBomb, bottomButton.transform.position);
            }
            else
            {
                OnHintClicked();
            }
        }
    }

    private void OnHintClicked()
    {
        // The hint event carries the hint button's world position.
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickHint, NewHintButton.transform.position);
    }

    private void OnBackSpaceClicked()
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.LetterBackSpaceByOne);
    }
}
