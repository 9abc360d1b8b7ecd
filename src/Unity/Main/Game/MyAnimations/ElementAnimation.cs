/*
 * Plays a reversible scale-and-move animation on this object's transform. Initialize stores the
 * target scale, end point, duration and callbacks, and the first play call builds the DOTween
 * sequence from them. So Initialize must come first, and later Initialize calls take effect only
 * after Dispose clears the sequence. PlayLargenAnim runs the sequence forward and PlayReduceAnim
 * runs it backward, and it is reused for every direction change.
 */
using DG.Tweening;
using static Reg;
using UnityEngine;

public class ElementAnimation : MonoBehaviour
{
    protected Sequence tweener;
    protected float toScale;
    protected Vector3 endPoint;
    protected TweenCallback onComplete;
    protected TweenCallback onRewind;
    protected TweenCallback onStart;
    protected float time;

    public void Initialize(float toScale, Vector3 endPoint, float time,
        TweenCallback onComplete = null, TweenCallback onRewind = null, TweenCallback onStart = null)
    {
        this.toScale = toScale;
        this.endPoint = endPoint;
        this.onComplete = onComplete;
        this.onStart = onStart;
        this.onRewind = onRewind;
        this.time = time;
    }

    public void Dispose()
    {
        tweener.Kill();
        tweener = null;
        onComplete = null;
        onRewind = null;
    }

    private void OnDestroy()
    {
        Dispose();
    }

    public virtual void PlayLargenAnim()
    {
        CheckAnimIsNull();
        // PlayForward is skipped when the sequence is already running forward, so repeated calls
        // leave a grow in progress undisturbed.
        if (tweener.IsPlaying() == false || tweener.isBackwards)
        {
            tweener.PlayForward();
        }
    }

    public virtual void PlayReduceAnim()
    {
        CheckAnimIsNull();
        if (tweener.IsPlaying() == false || tweener.isBackwards == false)
        {
            tweener.PlayBackwards();
        }
    }

    protected virtual void CheckAnimIsNull()
    {
        if (tweener == null)
        {
            tweener = DOTween.Sequence();
            if (onStart != null)
            {
                tweener.AppendCallback(onStart);
            }
            tweener.Append(Animations.ScaleAnim(transform, toScale, time));
            tweener.Join(Animations.MoveAnim(transform, endPoint, time));
            // The callback sits after the scale and move, so it runs as playback passes the end
            // point and reports the current direction with ReduceEnd.
            tweener.AppendCallback(() =>
            {
                EventDispatcher.DispatchEvent(AppEventType.ReduceEnd, tweener.isBackwards);
            });
            // Without this, completing once would kill the sequence and later play calls could not
            // reverse it.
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
