/*
 * Base for tutorial groups. Awake loads the group definition and saved record by GroupKey and
 * registers with GuideManager. MoveNext and MoveToStep save a new StepId and then call DoAction,
 * the hook subclasses override; the base version closes the dialog attached at the prior step.
 * When the tutorial dialog attaches, highlighted elements get their own sorting canvas and
 * raycaster, and these are stripped on detach. When a group ends, TriggerNext starts the following
 * group whether or not that group's object is live.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class GuideObject : MonoBehaviour, IGuideObject
{
    [HideInInspector]
    public GuideGroupVO GroupVo;
    /// <summary>
    /// StepId 0 or below means not started, EndStepId or above means finished, and IsRunning is
    /// true strictly between.
    /// </summary>
    protected GuideRecord guideRecord;
    protected DialogBase dialog;
    protected List<GameObject> elements = new List<GameObject>();

    public abstract string GroupKey { get; }

    protected virtual void Awake()
    {
        GroupVo = GuideManager.GetGroup(GroupKey);
        guideRecord = GuideManager.GetGuideRecord(GroupKey);
        GuideManager.Resigter(GroupKey, this);
    }

    protected virtual void OnDestroy()
    { }

    /// <summary>
    /// The default only replays the current step's action and reports false; RemoveAdGuide
    /// overrides it to start itself.
    /// </summary>
    public virtual bool TryTriggerSelf()
    {
        DoAction();
        return false;
    }

    private void TriggerNext()
    {
        // 容错check
        GuideObject nextGuide = GuideManager.Get(GroupVo.NextKey);
        // The live next group is started only if it has not begun (StepId <= 0) and is not already
        // finished.
        if (null != nextGuide)
        {
            if (nextGuide.guideRecord.StepId <= 0 && !nextGuide.IsCompleted())
            {
                nextGuide.MoveNext();
            }
        }
        else if(!string.IsNullOrEmpty(GroupVo.NextKey))
        {
            // With no live object for the next group, its saved record is moved to the step after
            // its current one and saved, without running any action.
            var record = GuideManager.GetGuideRecord(GroupVo.NextKey);
            if (record != null)
            {
                var nextGroup = GuideManager.GetGroup(GroupVo.NextKey);
                if (record.StepId <= 0 && record.StepId < nextGroup.EndStepId)
                {
                    GuideStepVO nextStep = nextGroup.GetNextStep(record.StepId);
                    record.StepId = nextStep.Id;
                    GuideManager.SaveGuideRecord(GroupVo.NextKey, record, true);
                }
            }
        }
    }

    protected bool IsCompleted()
    {
        return guideRecord.StepId >= GroupVo.EndStepId;
    }

    protected void MoveToEnd()
    {
        if (!IsCompleted())
        {
            // Jumping to the end saves without calling DoAction, so no final-step action runs.
            guideRecord.StepId = GroupVo.EndStepId;
            GuideManager.SaveGuideRecord(GroupKey, guideRecord, true);
            if (GroupVo.HasNext())
            {
                TriggerNext();
            }
        }
    }

    public bool IsRunning()
    {
        return (guideRecord != null) && (guideRecord.StepId > 0 && guideRecord.StepId < GroupVo.EndStepId);
    }

    protected void MoveNext()
    {
        if (!IsCompleted())
        {
            GuideStepVO nextStep = GroupVo.GetNextStep(guideRecord.StepId);
            guideRecord.StepId = nextStep.Id;
            // Saving before DoAction means handlers inside DoAction already see the new StepId,
            // even when they call MoveNext again.
            GuideManager.SaveGuideRecord(GroupKey, guideRecord, true);
            DoAction();
            if (nextStep.IsEnd)
            {
                if (GroupVo.HasNext())
                {
                    TriggerNext();
                }
            }
        }
    }

    protected void MoveToStep(int stepId)
    {
        if (!IsCompleted())
        {
            guideRecord.StepId = stepId;
            GuideManager.SaveGuideRecord(GroupKey, guideRecord, true);
            DoAction();
            // Unlike MoveNext, this tests the step after stepId, so the next group triggers when
            // stepId is the last one before the end.
            if (GroupVo.GetNextStep(guideRecord.StepId).IsEnd)
            {
                if (GroupVo.HasNext())
                {
                    TriggerNext();
                }
            }
        }
    }

    protected virtual void DoAction()
    {
        // The field is cleared before OnClose, so anything reached from OnClose sees no attached
        // dialog.
        DialogBase tempDialog = dialog;
        dialog = null;
        if (null != tempDialog)
        {
            tempDialog.OnClose();
            tempDialog = null;
        }
    }

    /// <summary>
    /// The convenience overloads all go through the full Show below; a target or hand position they
    /// do not pass stays null.
    /// </summary>
    public void Show(Vector3 maskPosition, float maskScaleValue = 3,string from = null, string guideText = null, System.Action callback = null)
    {
        Show(maskPosition, null, null, maskScaleValue,from,guideText,callback);
    }

    public void ShowWithTarget(Vector3 maskPosition, Vector3? target, float maskScaleValue = 3,string from = null)
    {
        Show(maskPosition, target, null, maskScaleValue,from);
    }

    public void ShowWithHandPostion(Vector3 maskPosition, Vector3? handPosition, float maskScaleValue = 3, string from = null)
    {
        Show(maskPosition, null, handPosition, maskScaleValue,from);
    }

    public void Show(Vector3 maskPosition, Vector3? target, Vector3? handPosition, float maskScaleValue = 3,string from = null, string guideText = null,System.Action callback = null)
    {
        GuideTutorialDialogContext context = new GuideTutorialDialogContext(this, maskPosition, handPosition, target, maskScaleValue, from, guideText, callback);
        DialogManager.ShowDialog(DialogType.GuideTutorialDialog, context);
    }

    public void SetElements(params GameObject[] value)
    {
        // Replaces the highlighted set rather than adding to it; raising happens later in
        // OnAttach.
        elements.Clear();
        elements.AddRange(value);
    }

    public void OnAttach(DialogBase value)
    {
        // Keeps the attaching dialog so the next DoAction can close it, then raises every listed
        // element.
        dialog = value;
        AttachAllElements();
    }

    public void OnDetach()
    {
        DetachAllElements();
    }

    private void AttachAllElements()
    {
        foreach (GameObject element in elements)
        {
            if (null != element)
            {
                AttachElement(element);
            }
        }
    }

    private void DetachAllElements()
    {
        foreach (GameObject element in elements)
        {
            if (null != element)
            {
                DetachElement(element);
            }
        }
        // Cleared after detaching, so a step's elements are raised for one dialog only.
        elements.Clear();
    }
    public static void AttachElement(GameObject target)
    {
        Canvas canvas = target.GetComponent<Canvas>();
        // An existing Canvas is reused unchanged; only a newly added one gets override sorting on
        // the UIGuide layer.
        if (null == canvas)
        {
            canvas = target.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "UIGuide";
        }

        GraphicRaycaster graphicRaycaster = target.GetComponent<GraphicRaycaster>();
        if (null == graphicRaycaster)
        {
            target.AddComponent<GraphicRaycaster>();
        }
        // Elements with a SetVisible receiver are told false while raised and true on detach;
        // others ignore the message.
        target.SendMessage("SetVisible", false, SendMessageOptions.DontRequireReceiver);
    }

    public static void DetachElement(GameObject target)
    {
        GraphicRaycaster graphicRaycaster = target.GetComponent<GraphicRaycaster>();
        if (null != graphicRaycaster)
        {
            // The raycaster goes before the Canvas it requires, and DestroyImmediate removes both
            // now rather than at frame end.
            DestroyImmediate(graphicRaycaster);
        }

        Canvas canvas = target.GetComponent<Canvas>();
        if (null != canvas)
        {
            DestroyImmediate(canvas);
        }
        target.SendMessage("SetVisible", true, SendMessageOptions.DontRequireReceiver);
    }

}
