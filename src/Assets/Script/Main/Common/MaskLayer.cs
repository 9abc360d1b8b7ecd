/*
 * Singleton overlay that hides itself once its base Awake has run; Show and Hide call SetActive
 * only when the active state actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskLayer : MonoSingleton<MaskLayer>
{
    protected override void Awake() {
        base.Awake();
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
