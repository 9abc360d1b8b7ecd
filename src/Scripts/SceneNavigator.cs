/*
 * Scene loader with a static API, backed by a single component instance set in Awake. GotoScene
 * disposes the current controller, then LoadSceneAsync plays an optional transition prefab; when
 * its enter half finishes (or at once if there is no prefab), guides and dialogs are cleared and
 * the scene loads asynchronously. The coroutine waits until loading is done and the new controller
 * has registered through ChangeScene, then initializes it with the context and plays the
 * transition's exit, which destroys the transition and clears IsInTransition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigator : MonoBehaviour
{
    public static bool IsInTransition { get; private set; }
    
    /// <summary>
    /// Set by SceneBaseController.Awake through ChangeScene and nulled in GotoScene, so the load
    /// loop waits for the new controller.
    /// </summary>
    private static SceneBaseController currentScene = null;
    private static SceneNavigator instance;
    private TransitionBase currentTransition;

    private void Awake()
    {
        instance = this;
    }

    public static void GoHome(TransitionType transitionType = TransitionType.None)
    {
        SceneContext homeContext = new SceneContext("home", "Home");
        GotoScene(homeContext, transitionType);
    }

    public static void GoGame(TransitionType transitionType = TransitionType.None)
    {
        SceneContext gameContext = new SceneContext("main", "Main");
        GotoScene(gameContext, transitionType);
    }

    public static void GotoScene(SceneContext context, TransitionType transitionType = TransitionType.None)
    {
        if (null != currentScene)
        {
            currentScene.Dispose();
            currentScene = null;
        }
        // Requires a SceneNavigator component to have run Awake, because instance is used here.
        instance.LoadSceneAsync(context, transitionType);
    }

    private void LoadSceneAsync(SceneContext context, TransitionType transitionType)
    {
        IsInTransition = true;
        var prefab = Resources.Load<TransitionBase>(
            string.Format("Transitions/{0}", transitionType));
        if (null != prefab)
        {
            currentTransition = Instantiate<TransitionBase>(prefab);
            // The transition must survive the scene load so it can play its exit in the new scene.
            DontDestroyOnLoad(currentTransition.gameObject);
            currentTransition.Initialize();
            currentTransition.OnEnterDidFinish += (transType) =>
            {
                OnTransitionEnterDidFinish(context);
            };
            currentTransition.OnExitDidFinish += OnTransitionExit;
            currentTransition.OnEnter();
        }
        else
        {
            OnTransitionEnterDidFinish(context);
        }
    }

    private void OnTransitionEnterDidFinish(SceneContext context)
    {
        GuideManager.Clear();
        DialogManager.Clear();
        StartCoroutine(DoLoadActionAsync(context));
    }

    private void OnTransitionExit(TransitionType transitionType)
    {
        if (null != currentTransition)
        {
            var trans = currentTransition;
            currentTransition = null;
            trans.DestroySelf();
        }

        IsInTransition = false;
    }

    private IEnumerator DoLoadActionAsync(SceneContext context)
    {
        var operation = SceneManager.LoadSceneAsync(context.BuildName);
        operation.allowSceneActivation = true;
        // Waiting on isDone alone is not enough; the loop also waits until the new controller has
        // registered itself from Awake.
        while (!operation.isDone || null == currentScene)
        {
            yield return null;
        }
        currentScene.Initialize(context);
        if (null != currentTransition)
        {
            currentTransition.OnExit();
        }
        else
        {
            IsInTransition = false;
        }
    }

    public static void ChangeScene(SceneBaseController scene)
    {
        currentScene = scene;
    }

    /// <summary>
    /// Plays a Blind transition, runs the callback once the screen is covered, then plays the exit;
    /// it is tracked neither by currentTransition nor by IsInTransition.
    /// </summary>
    public static void ShowLevelListDialog(System.Action callback = null)
    {
        var prefab = Resources.Load<TransitionBase>(string.Format("Transitions/{0}", TransitionType.Blind));
        var transition = Instantiate<TransitionBase>(prefab);
        transition.Initialize();
        transition.OnEnter();
        // Plain assignment replaces any other enter-finished handlers on this transition.
        transition.OnEnterDidFinish = (x) =>
        {
            if (callback != null)
            {
                callback();
                // Nulling the callback keeps a second enter-finished signal from running it again.
                callback = null;
            }
            transition.OnExit();
        };
    }
}
