/*
 * Idle guide timer. While IsActive and not Paused, Update counts time since the last mouse press
 * or release. After 20 s it calls CheckStatus, which moves the guide to the brain hint and starts
 * a looping ring pulse; after 30 s it calls CheckFreeHint, which may open the use-hint dialog. A
 * press resets both timers and, once the pulse has run, stops the tweens and restores the guide
 * visuals. Init and Dispose manage expand and collapse listeners that track isOpenInput, and
 * SetData must supply level info before activation, since both checks read it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OperationGuide : MonoBehaviour
{
    [SerializeField]
    private GameObject guideFinger;

    [SerializeField]
    private Image guideRing;

    [SerializeField]
    private Image brain;

    [SerializeField]
    private GameObject brainHint;

    [SerializeField]
    private GameObject guide;

    [SerializeField]
    private Sprite[] ringSprites;

    private float accumulatedTime;

    private float accumulatedTimeForFreeHint;

    private State currentState;

    /// <summary>
    /// Seconds of idle time before the ring guide appears.
    /// </summary>
    private readonly float interval = 20f;

    /// <summary>
    /// Seconds of idle time before the free-hint check.
    /// </summary>
    private readonly float waitForFreeHint = 30f;

    /// <summary>
    /// Latch so CheckFreeHint runs once per idle period; cleared by a press or by deactivation.
    /// </summary>
    private bool showFreeAnswer;

    public bool IsActive { get; set; }

    public bool Paused { get; set; }

    private Sequence tweener;

    private Sequence guideTweener;

    private Sequence clickedTweener;

    private Sequence buttonTweener;

    private LevelProgressInfo currentLevelProgressInfo;

    /// <summary>
    /// Times CheckStatus passed the hint-length check; reset by SetData, and press handling waits
    /// until it is at least 1.
    /// </summary>
    private int recordCount;

    private int recordFreeHintCount;

    private bool isOpenInput;

    private LevelVO currentLevelVo;

    public void Init()
    {
        this.IsActive = false;
        this.Paused = false;
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceCollapse, "OnInputDeviceCollapse", this);
    }

    public void Dispose()
    {
        this.IsActive = false;
        this.currentLevelProgressInfo = null;
        this.currentLevelVo = null;
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceCollapse, "OnInputDeviceCollapse", this);
    }

    public void SetData(LevelProgressInfo progressInfo)
    {
        this.currentLevelProgressInfo = progressInfo;
        // The level data is looked up from GameData's current progress, not from the progressInfo
        // argument.
        this.currentLevelVo = GameData.GetLevelInfoByOrder(GameData.LevelProgressInfo.LevelOrder);
        this.recordCount = 0;
    }

    private void OnInputDeviceExpand(AppEvent evt)
    {
        this.isOpenInput = true;
    }

    private void OnInputDeviceCollapse(AppEvent evt)
    {
        this.isOpenInput = false;
    }

    private void Update()
    {
        // Paused or inactive: state and timers are reset once on the transition, and nothing else
        // runs.
        if (this.Paused || !this.IsActive)
        {
            if (this.currentState != State.None)
            {
                this.clickedTweener.Kill();
                this.accumulatedTime = 0f;
                this.accumulatedTimeForFreeHint = 0f;
                this.currentState = State.None;
            }
            this.showFreeAnswer = false;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            this.accumulatedTime = 0f;
            this.accumulatedTimeForFreeHint = 0f;
            this.currentState = State.None;
            this.showFreeAnswer = false;
            if (this.recordCount >= 1)
            {
                this.OnMouseButtonDown();
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            this.accumulatedTime = 0f;
            this.accumulatedTimeForFreeHint = 0f;
        }

        // The timer stops at 20 s; CheckStatus is then called while the state is None, and it sets
        // UseFreeHint, so it does not repeat until a press resets the state.
        if (this.accumulatedTime < this.interval)
        {
            this.accumulatedTime += Time.deltaTime;
        }
        else
        {
            if (this.currentState == State.None)
            {
                this.CheckStatus();
            }
        }

        if (this.accumulatedTimeForFreeHint < this.waitForFreeHint)
        {
            this.accumulatedTimeForFreeHint += Time.deltaTime;
        }
        else
        {
            if (!this.showFreeAnswer)
            {
                this.CheckFreeHint();
            }
        }
    }

    private void CheckFreeHint()
    {
        this.showFreeAnswer = true;
        // The latch is set before these early returns, so a level without unused clues is not
        // checked again this idle period.
        if (CollectionHelper.IsNullOrEmpty(this.currentLevelVo.Clues))
        {
            return;
        }

        if (GameData.LevelProgressInfo.useBrainCount >= this.currentLevelVo.Clues.Length)
        {
            return;
        }

        // Only levels 2 through 10, and recordFreeHintCount is never reset here, so the dialog
        // appears at most once per component.
        if (this.currentLevelProgressInfo.LevelOrder <= 10 && this.currentLevelProgressInfo.LevelOrder > 1)
        {
            this.recordFreeHintCount++;
            if (this.recordFreeHintCount == 1)
            {
                DialogManager.ShowDialog(DialogType.UseHintDialog, new DialogContext("guide"));
            }
        }
    }

    private void CheckStatus()
    {
        if (this.currentState != State.UseFreeHint)
        {
            this.currentState = State.UseFreeHint;
            // No guide when the hint letters already cover the answer length; the state still
            // becomes UseFreeHint.
            if (this.currentLevelProgressInfo.HintLetter.Length >= this.currentLevelProgressInfo.LengthOfAnswer)
            {
                return;
            }
            this.recordCount++;

            if (1 <= this.recordCount)
            {
                this.tweener = DOTween.Sequence();
                if (!this.isOpenInput)
                {
                    this.guideRing.sprite = this.ringSprites[0];
                    this.guide.transform.position = this.brainHint.transform.position;
                    this.tweener.AppendCallback(() => this.ClickedAnim());
                }
                else
                {
                    this.guideRing.sprite = this.ringSprites[0];
                    this.guide.transform.position = this.brainHint.transform.position;
                    this.tweener.AppendCallback(() => this.ClickedAnim());
                    // With the input device expanded, the sequence also waits 1 s after starting
                    // the pulse.
                    this.tweener.AppendInterval(1);
                }
            }
        }
    }

    private void LieIdleGuideAnim()
    {
    }

    /// <summary>
    /// Ring fades to 0 while scaling to 1 over 1 s, pauses 0.1 s, then snaps back to alpha 1 and
    /// scale 0; it loops until a press or deactivation kills it.
    /// </summary>
    private void ClickedAnim()
    {
        this.clickedTweener = DOTween.Sequence();
        this.clickedTweener.Append(this.guideRing.DOFade(0, 1f).SetEase(Ease.OutQuad));
        this.clickedTweener.Join(this.guideRing.transform.DOScale(1, 1f).SetEase(Ease.InOutSine));
        this.clickedTweener.AppendInterval(0.1f);
        this.clickedTweener.Append(this.guideRing.DOFade(1, 0f));
        this.clickedTweener.Append(this.guideRing.transform.DOScale(0, 0f));
        this.clickedTweener.SetLoops(-1);
    }

    private void ButtonClickAnim()
    {
        this.buttonTweener = DOTween.Sequence();
        if (!this.isOpenInput)
        {
            this.buttonTweener.Append(this.brain.transform.DOScale(1.15f, 0.45f));
            this.buttonTweener.AppendInterval(0.1f);
            this.buttonTweener.Append(this.brain.transform.DOScale(1f, 0.45f));
            this.buttonTweener.AppendInterval(0.1f);
        }
    }

    private void OnMouseButtonDown()
    {
        this.clickedTweener.Kill();
        this.clickedTweener = null;
        this.guideTweener.Kill();
        this.guideTweener = null;
        this.tweener.Kill();
        this.tweener = null;

        // Restores the ring to scale (0,0,1) and full alpha, hides the finger at 0.7 scale and
        // resets the brain scale.
        this.guideRing.transform.localScale = Vector3.forward;
        this.guideRing.SetAlpha(1);
        this.guideFinger.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        this.guideFinger.SetActive(false);
        this.brain.transform.localScale = Vector3.one;
    }

    private enum State
    {
        /// <summary>
        /// None means no guide is showing and the idle timer may trigger CheckStatus.
        /// </summary>
        None,
        UseFreeHint,
        UseFeeAnswer
    }
}
