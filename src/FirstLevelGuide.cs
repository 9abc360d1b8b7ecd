/*
 * Runs the first-level tutorial as numbered steps held in guideRecord.StepId, driven by game
 * events subscribed in Awake and removed in OnDestroy. Each handler acts only when the record is
 * at its expected step, then calls MoveNext, which saves the step and runs DoAction for it. The
 * answer word shown in dialogs is chosen once in Awake. A correct answer before step 6 jumps
 * straight to 6, and the congratulation dialog's callback moves on from there.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class FirstLevelGuide : GuideObject
{
    [SerializeField]
    private RectTransform inputDevice;

    /// <summary>
    /// Set when the question dialog appears, so later expand-completed events at step 2 do not show
    /// it again.
    /// </summary>
    private bool isShownDogText = false;
    private bool isShowGod = false;
    private string levelAnswer;
    private LevelProgressInfo currentProgressInfo;

    public override string GroupKey
    {
        get
        {
            return "first_level";
        }
    }

    protected override void Awake()
    {
        base.Awake();
        currentProgressInfo = GameData.LevelProgressInfo;
        string userKeyWord = UserStrategy.GetUserKeyword().ToLower();

        // Example: level 1001 with keyword "helm" gives GOD; any other level or keyword gives DOG.
        if (currentProgressInfo.levelId == 1001 && StringUtil.IsEqualToIgnoreCase(userKeyWord, "helm"))
        {
            levelAnswer = "GOD";
        }
        else
        {
            levelAnswer = "DOG";
        }

        // Handlers are passed by name as strings, so each string must match a private method name
        // below.
        Reg.EventDispatcher.AddEventListener(AppEventType.ElementExpand, "OnClickedDog", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ElementExpandCompleted, "OnClickedDogCompleted", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ElementCollapse, "OnBigDogClosed", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.GameOver, "OnAnswerCorrected", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.OnSayingDailogClosed, "OnSayingDialogClosed", this);
    }

    /// <summary>
    /// Removes the same six registrations made in Awake, so a destroyed guide stops receiving
    /// events.
    /// </summary>
    protected override void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ElementExpand, "OnClickedDog", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ElementExpandCompleted, "OnClickedDogCompleted", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ElementCollapse, "OnBigDogClosed", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.GameOver, "OnAnswerCorrected", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.OnSayingDailogClosed, "OnSayingDialogClosed", this);
        base.OnDestroy();
    }

    private void OnSayingDialogClosed(AppEvent evt)
    {
        if (guideRecord.StepId == 6)
        {
            MoveNext();
        }
    }

    private void OnClickedDog(AppEvent evt)
    {
        if (guideRecord.StepId == 1)
        {
            // The mask goes up before advancing to step 2 and comes down again in
            // OnClickedDogCompleted's delayed callback.
            MonoSingleton<MaskLayer>.Instance.Show();
            MoveNext();
        }
    }

    private void OnClickedDogCompleted(AppEvent evt)
    {
        if (guideRecord.StepId == 2 && !isShownDogText)
        {
            // Half-second delay before asking, while the mask still blocks input.
            Timer.Schedule(0.5f, () =>
            {
                MonoSingleton<MaskLayer>.Instance.Hide();
                isShownDogText = true;

                string[] content = new string[1] { string.Format("Is \"{0}\" the password?", levelAnswer) };
                SayingDailogContext tips = new SayingDailogContext(content, null);
                DialogManager.ShowDialog(DialogType.SayingDailog, tips);
            }, this);
        }
    }

    private void OnBigDogClosed(AppEvent evt)
    {
        if (guideRecord.StepId == 2)
        {
            // Collapsing the element at step 2 masks input for one second, then advances to step
            // 3, whose DoAction highlights the input device.
            MonoSingleton<MaskLayer>.Instance.Show();
            Timer.Schedule(1.0f, () =>
            {
                MonoSingleton<MaskLayer>.Instance.Hide();
                MoveNext();
            }, this);
        }
    }

    private void OnInputDeviceExpand(AppEvent evt)
    {
        // Expanding the input device at step 3 advances to step 4, which schedules the suggestion
        // dialog.
        if (guideRecord.StepId == 3)
        {
            MoveNext();
        }
    }

    private void OnAnswerCorrected(AppEvent evt)
    {
        // A correct answer before step 6 forces step 6 directly. This skips DoAction, and nothing
        // is saved until the dialog's callback calls MoveNext.
        if (guideRecord.StepId < 6)
        {
            guideRecord.StepId = 6;

            Timer.Schedule(1.3f, () =>
            {
                string[] content = new string[1] { "Great job! Keep going and show how smart you are!" };
                SayingDailogContext tips = new SayingDailogContext(content,()=>
                    {
                        MoveNext();
                    });
                DialogManager.ShowDialog(DialogType.SayingDailog, tips);
            }, this);
        }
    }

    protected override void DoAction()
    {
        // Closes any dialog left from the previous step before this step's action runs.
        base.DoAction();
        switch (guideRecord.StepId)
        {
            case 3:
                // The input device is listed for raising above the mask, then a tutorial dialog is
                // shown at its position with mask scale 3.
                SetElements(new GameObject[] { inputDevice.gameObject });
                Show(inputDevice.transform.position, 3f);
                break;
            case 4:
                Timer.Schedule(0.5f, () =>
                {
                    string[] content = new string[1] { string.Format("Let's try {0}.", levelAnswer) };
                    SayingDailogContext tips = new SayingDailogContext(content, ()=>
                        {
                            MoveNext();
                        });
                    DialogManager.ShowDialog(DialogType.SayingDailog, tips);
                }, this);
                break;
            // Step 7 advances first and then dispatches GameOver with true, so OnAnswerCorrected
            // ignores it because the step is no longer below 6.
            case 7:
                MoveNext();
                Reg.EventDispatcher.DispatchEvent(AppEventType.GameOver, true);
                break;
        }
    }
}
