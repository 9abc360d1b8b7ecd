/*
 * Shows a word puzzle's answer slots as a row of letter cells and animates them as letters are
 * typed, removed, hinted or judged. SetInfo rebuilds the row from a LevelProgressInfo:
 * allLetterInfos holds hint letters at their answer positions, and cells are sized and placed to
 * fit the container. currentLetterIndex is the next slot to fill; Append advances it, BackSpace
 * moves it back and Reset returns it to 0. UpdateCursor moves the animated cursor to that slot.
 * Initialize must run before SetInfo, and Dispose removes the listeners Initialize adds.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class WordPreviewer : MonoBehaviour
{
    public RectTransform MyTransform;

    [SerializeField] protected RectTransform containerTransform;
    /// <summary>
    /// Parent for hint animations, kept separate from the cell container.
    /// </summary>
    [SerializeField] protected RectTransform effectContainerTransform;
    [SerializeField] protected GameObject letterCellPrefab;
    [SerializeField] protected HintAnim hintAnimPrefab;

    /// <summary>
    /// Container size captured in Initialize and used as the fixed layout area on every rebuild.
    /// </summary>
    protected Vector2 containerOriginalSize;
    protected LevelProgressInfo progressInfo;
    protected Vector2 cellSize;
    protected float gap;

    //字母单元
    List<PreviewLetterCell> letterCells = new List<PreviewLetterCell>();

    /// <summary>
    /// Index of the next slot to fill; it equals letterCells.Count when the row is full.
    /// </summary>
    private int currentLetterIndex = 0; /// 当前字母的坐标
    [SerializeField] protected float gapCoef = 0.1f;
    /// <summary>
    /// One entry per answer position: null for an unhinted slot, otherwise its hint. Reset and
    /// BackSpace redraw cells from here, so this is the baseline that typed letters are drawn over.
    /// </summary>
    private List<LetterInfo> allLetterInfos; //所有字母信息
    /// <summary>
    /// Holds the sequence most recently started by any of the animation methods.
    /// </summary>
    private Sequence tweener; ///序列动画

    private Cursor cursorObj;
    /// <summary>
    /// Set while the input device is expanded; RevealHint then gives the hint animation's canvas
    /// its own sorting.
    /// </summary>
    private bool isOpenInput = false;
    /// <summary>
    /// Creates allLetterInfos and records the container size, both of which SetInfo needs. The
    /// listeners are bound by method name to this instance.
    /// </summary>
    public void Initialize()
    {
      
        this.allLetterInfos = new List<LetterInfo>();
        this.containerOriginalSize = containerTransform.sizeDelta;
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceCollapse, "OnInputDeviceCollapse", this);
        
    }

    public void Dispose()
    {
        letterCells.ForEach(x => { x.Dispose(); });
        this.letterCells.Clear();
        this.allLetterInfos.Clear();

        if (cursorObj != null)
        {
            cursorObj.Dispose();
            Destroy(cursorObj.gameObject);
        }
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceCollapse, "OnInputDeviceCollapse", this);

    }

    public void SetInfo(LevelProgressInfo info)
    {
        // Old cells are disposed and the lists cleared first, so SetInfo can be called again for a
        // new level.
        letterCells.ForEach(x => { x.Dispose(); });
        this.letterCells.Clear();
        this.allLetterInfos.Clear();

        this.currentLetterIndex = 0;


        progressInfo = info;
        int letterCount = progressInfo.LengthOfAnswer;
        for (int i = 0; i < letterCount; i++)
        {
            this.allLetterInfos.Add(null);
        }

        var hintLetters = progressInfo.HintLetter;
        // Each hint letter fills every position where it occurs in the answer. For example, hint
        // 'A' in "BANANA" fills slots 1, 3 and 5. The do-while restarts IndexOf one past the last
        // hit until it returns -1.
        for (int i = 0, len = hintLetters.Length; i < len; i++)
        {
            var hintLetter = hintLetters[i];
            var index = -1;
            do
            {
                index = progressInfo.Answer.IndexOf(hintLetter, index + 1);
                if (index >= 0)
                {
                    allLetterInfos[index] = LetterInfo.Create(hintLetter, index, ColorState.HINT);
                }
            } while (index >= 0);
        }

        // The width fits letterCount cells and 10-unit gaps into the container width less 100,
        // then is capped by the container height and by 90. Example: a 700x120 container with 5
        // letters gives (600-40)/5 = 112, which min with 120 leaves at 112 and the cap turns into
        // 90; the height is 98, capped to 90.
        var eachCellWidth = (containerOriginalSize.x - 100 - (letterCount - 1) * 10) / letterCount;

        eachCellWidth = Mathf.Min(containerOriginalSize.y, eachCellWidth);
        eachCellWidth = eachCellWidth > 90 ? 90 : eachCellWidth;

        var eachCellHeight = eachCellWidth + 8;
        eachCellHeight = eachCellHeight > 90 ? 90 : eachCellHeight;

        // The gap is recomputed from the final width and capped at 10. Continuing the example,
        // (600-450)/4 = 37.5 becomes 10.
        this.gap = (containerOriginalSize.x - 100 - eachCellWidth * letterCount) / (letterCount - 1);
        this.gap = gap > 10.0f ? 10f : this.gap ;
        this.cellSize = new Vector2(eachCellWidth, eachCellHeight);

        for (int i = 0; i < letterCount; i++)
        {
            PreviewLetterCell cell = Instantiate(letterCellPrefab).GetComponent<PreviewLetterCell>();
            cell.MyTransform.SetParent(this.containerTransform, false);
            cell.SetSize(this.cellSize);
            cell.SetClickable(true);
            cell.LetterIndex = i;
            cell.SetLetter(allLetterInfos[i]);

            // The lambda captures the loop-local cell, so each listener reports its own cell.
            cell.RegisterListener(() => { OnCellClicked(cell); });
            this.letterCells.Add(cell);
        }

        Layout();

        UpdateCursor();
    }

    public void Layout()
    {
        var letterCount = letterCells.Count;
        // Positions are symmetric about x = 0. For example, width 90, gap 10 and 5 cells give
        // -200, -100, 0, 100, 200.
        float startX = (cellSize.x - cellSize.x * letterCount - gap * (letterCount - 1)) / 2f;
        for (var i = 0; i < letterCount; i++)
        {
            var cell = letterCells[i];
            cell.MyTransform.anchoredPosition = new Vector2(startX + i * (cellSize.x + gap), 0);
        }
    }

    /// <summary>
    /// Marks only the first occurrence of letter whose slot is not yet a hint, records the letter
    /// in progressInfo and returns that slot. It returns false with -1 when the letter is absent or
    /// every occurrence is already hinted. The cell is not redrawn here; RevealHint does that when
    /// its animation ends.
    /// </summary>
    public bool AppendHintLetter(char letter, out int targetIndex)
    {
        var index = -1;
        do
        {
            index = progressInfo.Answer.IndexOf(letter, index + 1);
            if (index >= 0)
            {
                if (allLetterInfos[index] == null || allLetterInfos[index].state != ColorState.HINT)
                {
                    allLetterInfos[index] = LetterInfo.Create(letter, index, ColorState.HINT);

                    progressInfo.AppendHintLetters(new char[] { letter });
                    targetIndex = index;
                    return true;
                }
            }
        } while (index >= 0);

        targetIndex = -1;
        return false;
    }

    void ShowLevelHint(int index = 0, System.Action callback = null)
    {
        // The slot is redrawn from allLetterInfos, so it shows the hint even over a typed letter.
        letterCells[index].SetLetter(allLetterInfos[index]);
        callback?.Invoke();
    }

    public void Append(LetterInfo info)
    {
        // The index and cursor advance before the animation, which targets the slot that was
        // current. ShowLetterAnim ignores a slot past the end, such as a sixth letter in a
        // five-slot row.
        this.currentLetterIndex++;
        UpdateCursor();
        ShowLetterAnim(currentLetterIndex - 1, info);
    }

    /// <summary>
    /// 字母的动画
    /// </summary>
    /// <param name="idx"> 坐标位置</param>
    /// <param name="info"> 字母信息</param>
    void ShowLetterAnim(int idx, LetterInfo info)
    {
        if (idx >= letterCells.Count || idx < 0)
        {
            return;
        }

        if (letterCells == null)
        {
            return;
        }

        var letterCell = letterCells[idx];
        if (letterCell == null)
        {
            return;
        }
       
        // A letter different from the one shown replaces it, and a typed letter matching a shown
        // hint turns that slot green. A matching letter that is not a hint is left as it is.
        if (letterCell.LetterInfo == null)
        {
            letterCell.SetLetter(info);
        }
        else if(letterCell.LetterInfo.Letter != info.Letter)
        {
            //另一个字母设置颜色
            letterCell.SetLetter(info);
        }
        else if (letterCell.LetterInfo.state == ColorState.HINT)
        {
            letterCell.SetLetter(CopyFromLetterInfo(letterCell.LetterInfo, ColorState.GREEN));
        }

        // The cell starts enlarged and 0.1 world units lower, then both tween back over 0.1 s.
        // SetUpdate(true) runs the sequence on unscaled time.
        letterCell.MyTransform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        var originalPosition = letterCell.MyTransform.position;
        letterCell.MyTransform.position = new Vector3(originalPosition.x, originalPosition.y - 0.1f, originalPosition.z);

        tweener = DOTween.Sequence().Append(letterCell.MyTransform.DOScale(Vector3.one, 0.1f))
            .Join(letterCell.MyTransform.DOMove(originalPosition, 0.1f).SetEase(Ease.InQuart))
            .SetUpdate(true)
            ;
    }

    private void OnInputDeviceExpand(AppEvent evt)
    {
        isOpenInput = true;
    }

    private void OnInputDeviceCollapse(AppEvent evt)
    {
        isOpenInput = false;
    }

    public void RevealHint(int index, Vector3 fromPosition, System.Action callback)
    {
        // Flies a hint animation from fromPosition to the slot's world position, then redraws that
        // slot and invokes callback. The index is expected to be one that AppendHintLetter has
        // already stored in allLetterInfos.
        HintAnim hintAnim = Instantiate(hintAnimPrefab);
        hintAnim.MyTransform.SetParent(this.effectContainerTransform, false);

        hintAnim.MyTransform.sizeDelta = this.cellSize;
        if (isOpenInput)
        {
            hintAnim.GetComponent<Canvas>().overrideSorting = true;
            hintAnim.GetComponent<Canvas>().sortingLayerID = 1;
            hintAnim.GetComponent<Canvas>().sortingLayerName = "UI";           
        }
        hintAnim.StartWith(fromPosition, this.letterCells[index].MyTransform.position, () =>
        {
            ShowLevelHint(index, callback);
        });
    }

    public void Reset()
    {
        // Restores every cell to its hint-only baseline and returns the index to 0. The cursor is
        // not moved here; the animation methods call UpdateCursor when they finish.
        for (int index = 0; index < allLetterInfos.Count; index++)
        {
            letterCells[index].SetLetter(allLetterInfos[index]);
        }

        this.currentLetterIndex = 0;
    }

    /// <summary>
    /// 刷新下划线
    /// </summary>
    public void UpdateCursor()
    {
        // The previous cursor is stopped first so that only one slot animates.
        if (null != cursorObj)
        {
            cursorObj.StopAnim(); //拿出当前的那个
            cursorObj = null;
        }

        // When every slot is filled, no cursor is shown.
        if (currentLetterIndex < letterCells.Count)
        {
            //拿出来想要的下滑线
            cursorObj = letterCells[currentLetterIndex].Cursor;
            if (cursorObj != null)
            {
                cursorObj.StartAnim();
            }
        }
    }

    public void BackSpace(int index)
    {
        // An index at or past the fill point does nothing. Otherwise, for example with 4 of 6
        // slots filled, BackSpace(1) restores slots 1 to 3 to their baseline and makes slot 1 the
        // next to fill.
        if (index >= this.currentLetterIndex)
        {
            return;
        }

        var max = this.currentLetterIndex;
        this.currentLetterIndex = index;
        for (int i = index; i < max; i++)
        {
            letterCells[i].SetLetter(this.allLetterInfos[i]);
        }

        UpdateCursor();

        if (max < letterCells.Count)
        {
            var letterCell = letterCells[max];
            letterCell.SetLetter(letterCell.LetterInfo);
        }
    }

    public void PlayIllegalWordAnim(DG.Tweening.TweenCallback completeCallback)
    {
        // All cells shake for 0.4 s, dip 0.2 below the container's y at 0.55 s and return at 0.65
        // s. The toast appears immediately, and the first cell's dip triggers Reset, so typed
        // letters clear partway through.
        var originPosY = containerTransform.position.y;

        tweener = DOTween.Sequence();
        for (var i = 0; i < this.letterCells.Count; i++)
        {
            var cell = this.letterCells[i];
            tweener.Insert(0,
                cell.MyTransform.DOShakePosition(0.4f, 25f, 10, 90, false));
            if (i == 0)
            {
                tweener.Insert(0.55f,
                    cell.MyTransform.DOMoveY(originPosY - 0.2f, 0.1f).OnComplete(() => { Reset(); }));
            }
            else
            {
                tweener.Insert(0.55f, cell.MyTransform.DOMoveY(originPosY - 0.2f, 0.1f));
            }

            tweener.Insert(0.65f, cell.MyTransform.DOMoveY(originPosY, 0.1f));
        }
        
        DialogManager.ShowToast("Wrong Answer!");

        tweener.OnComplete(() =>
            {
                // completeCallback and then UpdateCursor run only after the whole sequence ends.
                completeCallback();
                UpdateCursor();
            })
            .SetUpdate(true);
    }

    public void PlayWrongAnswerAnim(DG.Tweening.TweenCallback completeCallback)
    {
        float originPosY = containerTransform.position.y;

        tweener = DOTween.Sequence();
        for (var i = 0; i < this.letterCells.Count; i++)
        {
            var cell = this.letterCells[i];
            // Cells pulse to 1.1 scale and back between 0.1 and 0.5 s, then rise 0.2 from 0.5 s.
            tweener.Insert(0.1f,
                cell.MyTransform.DOScale(1.1f, 0.2f));
            tweener.Insert(0.3f, cell.MyTransform.DOScale(1f, 0.2f));

            if (i == 0)
            {
                tweener.Insert(0.5f,
                    cell.MyTransform.DOMoveY(originPosY + 0.2f, 0.2f).OnComplete(() =>
                    {
                        // Here Reset and completeCallback run when the first cell's rise tween
                        // completes, while UpdateCursor waits for the whole sequence.
                        Reset();
                        completeCallback();
                    }));
            }
            else
            {
                tweener.Insert(0.5f, cell.MyTransform.DOMoveY(originPosY + 0.2f, 0.2f));
            }

            tweener.Insert(0.6f, cell.MyTransform.DOMoveY(originPosY, 0.1f));
        }

        tweener.OnComplete(() => { UpdateCursor(); })
            .SetUpdate(true);
    }

    public void PlayCorrectAnswerAnim(DG.Tweening.TweenCallback completeCallback)
    {
        tweener = DOTween.Sequence();
        for (var i = 0; i < this.letterCells.Count; i++)
        {
            var cell = this.letterCells[i];
            // Each cell turns green as its grow tween ends at 0.3 s, then shrinks back;
            // completeCallback runs after the whole sequence.
            tweener.Insert(0.1f, cell.MyTransform.DOScale(1.1f, 0.2f).OnComplete(
                () => { cell.SetLetter(CopyFromLetterInfo(cell.LetterInfo, ColorState.GREEN)); }));
            tweener.Insert(0.3f, cell.MyTransform.DOScale(1f, 0.2f));
        }

        tweener.OnComplete(completeCallback)
            .SetUpdate(true);
    }

    public void SetEnableBackSpace(bool enable)
    {
        this.letterCells.ForEach(x => { x.SetClickable(enable); });
    }

    /// <summary>
    /// 已经放置的字母确定删除
    /// </summary>
    /// <param name="cell"></param>
    private void OnCellClicked(ILetterCell cell)
    {
        // Only raises LetterBackSpace with the clicked slot's index and tracks the action; the row
        // itself changes when BackSpace receives that index.
        if (cell != null)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.LetterBackSpace, cell.LetterIndex);
            UserBehaviorUtil.TrackUserBehavior("game", "back_space", true);
        }
    }

    /// <summary>
    /// Builds the replacement through LetterInfo.Create with the same letter and index and the new
    /// state, rather than changing the cell's info in place.
    /// </summary>
    private LetterInfo CopyFromLetterInfo(LetterInfo info, ColorState state)
    {
        return LetterInfo.Create(info.Letter, info.Index, state);
    }
}
