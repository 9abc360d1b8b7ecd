/*
 * Shows or hides its own GameObject, calling SetActive only when the active state would actually
 * change.
 */
using UnityEngine;

public class BlockLayer : MonoBehaviour {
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
