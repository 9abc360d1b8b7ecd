/*
 * Expands an element by scaling and moving it together, and collapses it by playing the same
 * sequence backwards. ElementExpand or ElementCollapse is dispatched when a play starts.
 */
using UnityEngine;
using DG.Tweening;

public class SpecialTriggerAnimation : ElementAnimation
{
    public override void PlayLargenAnim()
    {
        // This is captured before CheckAnimIsNull creates the sequence, so the very first call
        // always dispatches its event.
        var v_playCondition = tweener == null;
        CheckAnimIsNull();

        // A forward play is restarted unless it is already running forward, which prevents
        // repeated ElementExpand events during one expansion.
        if (!tweener.IsPlaying() || tweener.isBackwards)
        {
            v_playCondition = true;
            tweener.PlayForward();
        }

        if (v_playCondition)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.ElementExpand);
        }
    }

    public override void PlayReduceAnim()
    {
        var v_playCondition = tweener == null;
        CheckAnimIsNull();

        if (!tweener.IsPlaying() || !tweener.isBackwards)
        {
            v_playCondition = true;
            tweener.PlayBackwards();
        }

        if (v_playCondition)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.ElementCollapse);
        }
    }
    
    protected override void CheckAnimIsNull()
    {
        if (tweener == null)
        {
            tweener = DOTween.Sequence();
            tweener.Append(Animations.ScaleAnim(transform, toScale, time, Ease.Linear));
            tweener.Join(Animations.MoveAnim(transform, endPoint, time, Ease.Linear));
            // ElementExpandCompleted fires when the forward play reaches its end.
            tweener.AppendCallback(() =>
            {
                Reg.EventDispatcher.DispatchEvent(AppEventType.ElementExpandCompleted);
            });
            // Auto-kill is off so the sequence survives reaching either end and can be replayed
            // forward and backward any number of times.
            tweener.SetAutoKill(false);

            if (onRewind != null) tweener.OnRewind(onRewind);
            if (onComplete != null) tweener.OnComplete(onComplete);
        }
    }
}
