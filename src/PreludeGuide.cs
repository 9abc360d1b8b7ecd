/*
 * Opening tutorial. At step 0 it waits for the door animation to finish, then hides the mask and
 * advances. DoAction at step 1 shows a two-line welcome dialog after 0.3 seconds, and that
 * dialog's callback advances again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PreludeGuide : GuideObject
{
    public override string GroupKey
    {
        get
        {
            return "prelude";
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Reg.EventDispatcher.AddEventListener(AppEventType.OnGuideDoorAnimFinish, "OnGuideDoorAnimFinish", this);
    }

    protected override void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.OnGuideDoorAnimFinish, "OnGuideDoorAnimFinish", this);
        base.OnDestroy();
    }

    private void OnGuideDoorAnimFinish(AppEvent evt)
    {
        // Ignores the animation event once the guide has moved past step 0.
        if (guideRecord.StepId == 0)
        {
            MonoSingleton<MaskLayer>.Instance.Hide();
            MoveNext();
        }
    }

    protected override void DoAction()
    {
        base.DoAction();
        switch (guideRecord.StepId)
        {
            case 1:
                Timer.Schedule(0.3f, () =>
                {
                    string[] content = new string[2] { "Hey there, Smarty Pants! Get ready to challenge your brain!",
                        "Let's see how many riddles you can solve and how many doors you can unlock.",
                    };
                    SayingDailogContext tips = new SayingDailogContext(content, ()=>{
                        MoveNext();
                    });
                    DialogManager.ShowDialog(DialogType.SayingDailog, tips);
                    // Marks the intro animation as shown as soon as the dialog appears, before it
                    // is closed.
                    CPlayerPrefs.SetBool("is_guide_anim_shown", true);
                }, this);
                break;
        }
    }
}
