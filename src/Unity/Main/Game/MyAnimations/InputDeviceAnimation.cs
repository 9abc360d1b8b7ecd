/*
 * Variant of ElementAnimation that also dispatches InputDeviceExpand and InputDeviceCollapse
 * events and records an analytics entry on every expand request. It builds its sequence without
 * the onStart callback.
 */
using DG.Tweening;
using static Reg;
using UnityEngine;

public class InputDeviceAnimation : ElementAnimation
{
    public override void PlayLargenAnim()
    {
        // The event is also dispatched on the call that builds the sequence, even when the
        // direction check below skips playing.
        var shouldDispatch = tweener == null;
        CheckAnimIsNull();
        if (tweener.IsPlaying() == false || tweener.isBackwards)
        {
            shouldDispatch = true;
            tweener.PlayForward();
        }
        if (shouldDispatch)
        {
            EventDispatcher.DispatchEvent(AppEventType.InputDeviceExpand);
        }

        // This is recorded on every call, including calls that change nothing because the device
        // is already expanding.
        FirebaseAnalyticsUtil.recordUserBehavior("Play_lockview_show");
    }

    public override void PlayReduceAnim()
    {
        // As with expanding, the event fires when the sequence is first built or when the
        // direction actually changes.
        var shouldDispatch = tweener == null;
        CheckAnimIsNull();
        if (tweener.IsPlaying() == false || tweener.isBackwards == false)
        {
            shouldDispatch = true;
            tweener.PlayBackwards();
        }
        if (shouldDispatch)
        {
            EventDispatcher.DispatchEvent(AppEventType.InputDeviceCollapse);
        }
    }

    protected override void CheckAnimIsNull()
    {
        if (tweener == null)
        {
            tweener = DOTween.Sequence();
            tweener.Append(Animations.ScaleAnim(transform, toScale, time));
            tweener.Join(Animations.MoveAnim(transform, endPoint, time));
            tweener.AppendCallback(() =>
            {
                EventDispatcher.DispatchEvent(AppEventType.ReduceEnd, tweener.isBackwards);
            });
            tweener.SetAutoKill(false);
            if (onRewind != null)
            {
                tweener.OnRewind(onRewind);
            }
            if (onComplete != null)
            {
                tweener.OnComplete(onComplete);
            }
        }
    }
}
