/*
 * Base for each scene's root controller. On Awake it registers itself with SceneNavigator as the
 * current scene and broadcasts OnCreate to its children; the navigator later calls Initialize with
 * the scene context. Escape goes to the dialog stack first, and GoBack runs only when no dialog
 * handles it and no transition is running.
 */
using System;
using UnityEngine;

public abstract class SceneBaseController : MonoBehaviour, IDisposable
{
    private void Awake()
    {
        SceneNavigator.ChangeScene(this);
        BroadcastMessage("OnCreate", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Initialize(SceneContext context) { }

    public virtual void Dispose() { }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscape();
        }
    }

    protected virtual void OnEscape()
    {
        if (!SceneNavigator.IsInTransition && !DialogManager.TryToCloseDialog())
        {
            GoBack();
        }
    }

    protected abstract void GoBack();
}

public abstract class SceneBaseController<T> : SceneBaseController
    where T : SceneContext
{
    protected T sceneContext;

    public override void Initialize(SceneContext context)
    {
        // The as cast leaves sceneContext null if the context is of a different type.
        sceneContext = context as T;
        base.Initialize(context);
    }

    public override void Dispose()
    {
        base.Dispose();
        sceneContext = null;
    }
}
