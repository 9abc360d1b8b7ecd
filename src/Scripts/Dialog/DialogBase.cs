/*
 * Base lifecycle for dialogs. Initialize sets up the Canvas and remembers the view's scale, and
 * OnOpen fires the opened callback and plays a fade and scale-up tween. The closing paths
 * (OnClose, OnReplace, CloseImmediate) call WillClose and a callback before tearing down. Animated
 * closes play a fade and shrink whose completion runs DidClose, which kills the tween, clears all
 * three callbacks and destroys the GameObject; CloseImmediate calls DidClose directly.
 * DialogBase<T> adds a typed context that is cast on Initialize and cleared after close.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class DialogBase : MonoBehaviour
{
    public abstract DialogType DialogType { get; }

    /// <summary>
    /// Invoked with this dialog at open, close or replace; all three are cleared in DidClose and
    /// Dispose.
    /// </summary>
    public Action<DialogBase> OnOneDialogOpenedCallback;
    public Action<DialogBase> OnOneDialogClosedCallback;
    public Action<DialogBase> OnOneDialogReplacedCallback;

    [SerializeField]
    protected string sortingLayerName;

    [SerializeField]
    protected GameObject mainPanel;

    [SerializeField]
    protected CanvasGroup canvasGroup;

    [SerializeField]
    protected RectTransform viewRectTransform;

    protected Vector3 originViewScaleValue;

    protected Sequence tweener;

    public virtual void Initialize(DialogContext context)
    {
        var canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        // An empty sortingLayerName falls back to the UI sorting layer.
        if (string.IsNullOrEmpty(sortingLayerName))
        {
            canvas.sortingLayerName = "UI";
        }
        else
        {
            canvas.sortingLayerName = sortingLayerName;
        }

        if (null != viewRectTransform)
        {
            // Remembered so the open tween scales back to the prefab's own scale rather than
            // always to one.
            originViewScaleValue = viewRectTransform.localScale;
        }
        else
        {
            originViewScaleValue = Vector3.one;
        }

        // Sends OnCreate to every component on this object and its children, and no receiver is
        // required.
        BroadcastMessage("OnCreate", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 当前dialog被显示，但可能不在最前面
    /// </summary>
    public virtual void OnOpen()
    {
        if (null != OnOneDialogOpenedCallback)
        {
            OnOneDialogOpenedCallback(this);
        }

        DoOpenAction();
    }

    /// <summary>
    /// 是否可以通过escape关闭
    /// </summary>
    /// <returns></returns>
    public virtual bool ShouldCloseOnEscape()
    {
        return true;
    }

    /// <summary>
    /// 是否可以被关闭
    /// </summary>
    /// <returns></returns>
    public virtual bool Closable()
    {
        return true;
    }

    /// <summary>
    /// 恢复，调用onexit后不销毁会调用这个事件
    /// </summary>
    public virtual void OnRestore()
    {
    }

    /// <summary>
    /// 变为背景，相当于没有exit调用而别压了一层
    /// </summary>
    public virtual void OnHide()
    {
    }

    /// <summary>
    /// 当前的dialog要替换掉另一个dialog
    /// </summary>
    public virtual void OnReplace()
    {
        // Runs the same steps as Close but fires the replaced callback instead of the closed one.
        WillClose();

        if (null != OnOneDialogReplacedCallback)
        {
            OnOneDialogReplacedCallback(this);
        }

        DoCloseAction();
    }

    /// <summary>
    /// 当前的dialog是否能够关闭
    /// </summary>
    public virtual void OnClose()
    {
        Close();
    }

    /// <summary>
    /// 关闭当前dialog
    /// </summary>
    protected void Close()
    {
        WillClose();

        if (null != OnOneDialogClosedCallback)
        {
            OnOneDialogClosedCallback(this);
        }

        DoCloseAction();
    }

    /// <summary>
    /// 关闭当前dialog
    /// </summary>
    public virtual void CloseImmediate()
    {
        WillClose();

        if (null != OnOneDialogClosedCallback)
        {
            OnOneDialogClosedCallback(this);
        }

        // Skips the close tween and tears down at once.
        DidClose();
    }

    protected virtual void WillClose()
    {
    }

    /// <summary>
    /// escape关闭
    /// </summary>
    public virtual void OnEscapeClose()
    {
        OnClose();
    }

    protected virtual void DidClose()
    {
        tweener.Kill();
        tweener = null;

        if (null != OnOneDialogOpenedCallback)
        {
            Delegate.RemoveAll(OnOneDialogOpenedCallback, OnOneDialogOpenedCallback);
            OnOneDialogOpenedCallback = null;
        }

        if (null != OnOneDialogClosedCallback)
        {
            Delegate.RemoveAll(OnOneDialogClosedCallback, OnOneDialogClosedCallback);
            OnOneDialogClosedCallback = null;
        }

        if (null != OnOneDialogReplacedCallback)
        {
            Delegate.RemoveAll(OnOneDialogReplacedCallback, OnOneDialogReplacedCallback);
            OnOneDialogReplacedCallback = null;
        }

        DestroySelf();
    }

    protected virtual void DoOpenAction()
    {
        canvasGroup.alpha = 0;
        // Vector3.forward is (0,0,1), so the view starts flat in x and y and grows to its stored
        // scale with an OutBack overshoot.
        viewRectTransform.localScale = Vector3.forward;

        tweener = DOTween.Sequence();
        // SetUpdate(true) runs on unscaled time, so the tween plays even when Time.timeScale is 0.
        tweener.Append(canvasGroup.DOFade(1, 0.15f))
            .Join(viewRectTransform.DOScale(originViewScaleValue, 0.5f).SetEase(Ease.OutBack))
            .SetUpdate(true);
    }

    protected virtual void DoCloseAction()
    {
        // Any running open tween is killed first. DidClose is the sequence's completion, so
        // destruction waits until the 0.1 s fade and 0.15 s shrink finish.
        tweener.Kill();
        tweener = DOTween.Sequence();
        tweener.Append(canvasGroup.DOFade(0, 0.1f)).OnComplete(DidClose)
            .Join(viewRectTransform.DOScale(0, 0.15f)).SetUpdate(true);
    }

    private void DestroySelf()
    {
        if (null != gameObject)
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public virtual void Dispose()
    {
        if (null != OnOneDialogOpenedCallback)
        {
            Delegate.RemoveAll(OnOneDialogOpenedCallback, OnOneDialogOpenedCallback);
            OnOneDialogOpenedCallback = null;
        }

        if (null != OnOneDialogClosedCallback)
        {
            Delegate.RemoveAll(OnOneDialogClosedCallback, OnOneDialogClosedCallback);
            OnOneDialogClosedCallback = null;
        }

        if (null != OnOneDialogReplacedCallback)
        {
            Delegate.RemoveAll(OnOneDialogReplacedCallback, OnOneDialogReplacedCallback);
            OnOneDialogReplacedCallback = null;
        }

        // Unlike DidClose, Dispose neither kills the tween nor destroys the GameObject.
        WillClose();
    }
}

public abstract class DialogBase<T> : DialogBase where T : DialogContext
{
    protected T dialogContext;

    public override void Initialize(DialogContext context)
    {
        // A context of another type gives null through the as cast rather than an exception.
        dialogContext = context as T;
        base.Initialize(context);
    }

    protected override void DidClose()
    {
        base.DidClose();
        // Cleared after the base teardown so the dialog drops its reference to the context.
        dialogContext = null;
    }
}
