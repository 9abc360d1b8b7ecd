/*
 * DoTransition loads a transition prefab by type, instantiates it, keeps it across scene loads and
 * chains enter, the caller's onDone, exit and self-destroy through the two finish actions. OnEnter
 * and OnExit each wait one frame and then fire their action with the serialized type. So onDone
 * runs a frame after the call, and the object is destroyed a frame after that.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scene/dialog transition (prefabs in Resources/Transitions/{TransitionType}); without an animation, enter and exit finish on the next frame
/// </summary>
public class TransitionBase : MonoBehaviour
{
    [SerializeField]
    private TransitionType transitionType;

    public Action<TransitionType> OnEnterDidFinish;
    public Action<TransitionType> OnExitDidFinish;

    public void Initialize()
    {
    }

    public void OnEnter()
    {
        StartCoroutine(FinishNextFrame(true));
    }

    public void OnExit()
    {
        StartCoroutine(FinishNextFrame(false));
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    private IEnumerator FinishNextFrame(bool isEnter)
    {
        // A null yield resumes on the next frame.
        yield return null;
        Action<TransitionType> callback = isEnter ? OnEnterDidFinish : OnExitDidFinish;
        if (callback != null)
        {
            callback(transitionType);
        }
    }

    /// <summary>
    /// Plays one transition: calls onDone once entered, then exits and destroys itself
    /// </summary>
    public static void DoTransition(TransitionType type, Action onDone)
    {
        var prefab = Resources.Load<TransitionBase>(string.Format("Transitions/{0}", type));
        if (null == prefab)
        {
            if (onDone != null)
            {
                // Without a prefab, onDone runs at once inside this call instead of a frame later.
                onDone();
            }
            return;
        }
        var transition = Instantiate<TransitionBase>(prefab);
        // The transition survives a scene load that onDone may start, so it can still exit and
        // destroy itself.
        DontDestroyOnLoad(transition.gameObject);
        transition.Initialize();
        transition.OnEnterDidFinish = (x) =>
        {
            if (onDone != null)
            {
                onDone();
            }
            // onDone runs before OnExit, so its work is done before the exit starts.
            transition.OnExit();
        };
        transition.OnExitDidFinish = (x) =>
        {
            transition.DestroySelf();
        };
        transition.OnEnter();
    }
}
