/*
 * Shows a tutorial overlay: a mask that shrinks onto a focus point, and a looping hand animation
 * that either taps in place with a halo or travels to a target. The context supplies the
 * positions, the final mask scale, an optional guide object, optional guide text and a callback.
 * The guide object is attached in Initialize and detached in WillClose. With guide text, a text
 * panel, a full-screen button and an arrow animation are enabled, and tapping anywhere runs the
 * callback and then closes. Escape never closes the dialog.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideTutorialDialogContext : DialogContext
{
    /// <summary>
    /// maskScaleValue is the final uniform mask scale (default 3). A null handPosition makes the
    /// hand use maskPosition, and a non-null target switches the hand from tapping to moving.
    /// </summary>
    public GuideTutorialDialogContext(IGuideObject guideObject, Vector3 maskPosition, Vector3? handPosition,
        Vector3? target = null, float maskScaleValue = 3, string from = null, string guideText = null,
        Action callBack = null) : base(from)
    {
        Object = guideObject;
        MaskPosition = maskPosition;
        MaskScaleValue = maskScaleValue;
        HandPosition = handPosition;
        Target = target;
        GuideText = guideText;
        CallBack = callBack;
    }

    public IGuideObject Object { get; private set; }

    public Vector3 MaskPosition { get; private set; }

    public float MaskScaleValue { get; private set; }

    public string GuideText { get; private set; }

    public Action CallBack { get; private set; }

    public Vector3? Target { get; private set; }

    public Vector3? HandPosition { get; private set; }
}

public class GuideTutorialDialog : DialogBase<GuideTutorialDialogContext>
{
    public override DialogType DialogType
    {
        get { return DialogType.GuideTutorialDialog; }
    }

    [SerializeField]
    private Image _mask;

    [SerializeField]
    private Image _hand;

    [SerializeField]
    private Image _halo;

    [SerializeField]
    private GameObject textContent;
    [SerializeField]
    private Text guideText;
    [SerializeField]
    private Button fullScreenBtn;
    [SerializeField]
    private ArrowTip arrowTip;

    private UnityEngine.Vector3 _maskPosition;
    private UnityEngine.Vector3 _maskScale;
    private Vector3 _handClickPosition;

    private UnityEngine.Vector3 _handTarget;

    private string prevSortingLayerName;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        _maskPosition = dialogContext.MaskPosition;
        _maskScale = new UnityEngine.Vector3(dialogContext.MaskScaleValue, dialogContext.MaskScaleValue, 1);
        // HasValue is what decides: a null hand position puts the hand on the mask centre.
        _handClickPosition = dialogContext.HandPosition.HasValue && (dialogContext.HandPosition.Value is Vector3) ? dialogContext.HandPosition.Value : _maskPosition;
        if (dialogContext.Object != null)
        {
            // The object receives this dialog; WillClose pairs the call with OnDetach.
            dialogContext.Object.OnAttach(this);
        }

        if (!string.IsNullOrEmpty(dialogContext.GuideText))
        {
            textContent.gameObject.SetActive(true);
            guideText.text = dialogContext.GuideText;
            fullScreenBtn.onClick.AddListener(OnFullScreenClicked);
            arrowTip.PlayAnim();
        }
    }

    protected override void WillClose()
    {
        // These checks mirror the conditions in Initialize, so only what was set up there is torn
        // down.
        if (dialogContext != null && dialogContext.Object != null)
        {
            dialogContext.Object.OnDetach();
        }
        if (dialogContext != null && !string.IsNullOrEmpty(dialogContext.GuideText))
        {
            fullScreenBtn.onClick.RemoveListener(OnFullScreenClicked);
            arrowTip.StopAnim();
        }
        base.WillClose();  
    }

    void OnFullScreenClicked()
    {
        if (dialogContext.CallBack != null)
        {
            dialogContext.CallBack();
        }
        this.Close();
    }

    protected override void DoOpenAction()
    {
        PlayMaskAnim();
        // With a target the halo is hidden and the hand slides toward the target instead of
        // tapping.
        if (dialogContext.Target.HasValue)
        {
            _halo.gameObject.SetActive(false);
            PlayHandClickAnim((Vector3)dialogContext.Target);
        }
        else
        {
            PlayHandClickAnim();
        }
    }

    /// <summary>
    /// Calls DidClose right away instead of running the base close action.
    /// </summary>
    protected override void DoCloseAction()
    {
        DidClose();
    }

    public override bool ShouldCloseOnEscape()
    {
        return false;
    }

    private void PlayMaskAnim()
    {
        _mask.transform.position = _maskPosition;
        // Starts at five times the final scale and shrinks to it in 0.6 s; with scale 3 it goes
        // from 15 to 3. DOKill first stops any scale tween still running.
        _mask.transform.localScale = _maskScale * 5;
        _mask.transform.DOKill();
        _mask.transform.DOScale(_maskScale, 0.6f);
    }

    private void PlayHandClickAnim(Vector3 target)
    {
        // The start and the target are both offset by (1, -1, 0), so the hand sits the same way
        // relative to each point.
        _hand.transform.position = _handClickPosition + new Vector3(1f, -1f, 0f);
        target += new Vector3(1f, -1f, 0f);
        var sequence = DOTween.Sequence();
        // The move lasts 1.5 s while the joined scale-to-one runs over its first 0.4 s; the whole
        // sequence then loops without end.
        sequence.Append(_hand.transform.DOMove(target, 1.5f));
        sequence.Join(_hand.transform.DOScale(Vector3.one, 0.4f));
        sequence.SetLoops(-1);
    }

    private void PlayHandClickAnim()
    {
        _hand.transform.position = _handClickPosition + new Vector3(1f, -1f, 0f);
        // Each loop shrinks the hand to 0.9 in 0.4 s. Then, in the next 0.4 s, the halo grows to
        // full size and fades out while the hand returns to scale 1.
        _halo.transform.localScale = Vector3.zero;
        var sequence = DOTween.Sequence();
        sequence.Append(_hand.transform.DOScale(Vector3.one * 0.9f, 0.4f));
        sequence.Append(_halo.transform.DOScale(Vector3.one * 1f, 0.4f));
        sequence.Join(_halo.DOFade(0f, 0.4f));
        sequence.Join(_hand.transform.DOScale(Vector3.one, 0.4f));
        sequence.SetLoops(-1);
    }
}
