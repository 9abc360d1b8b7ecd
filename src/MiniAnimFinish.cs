/*
 * Shows this object whenever MiniStory_SendToBag is dispatched. The listener exists only after
 * Awake has run, and Awake needs the object to have been active.
 */
using UnityEngine;

public class MiniAnimFinish : MonoBehaviour
{
    private void Awake()
    {
        Reg.EventDispatcher.AddEventListener(AppEventType.MiniStory_SendToBag, "SetActive", this, false);
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.MiniStory_SendToBag, "SetActive", this, false);
    }

    public void OpenObject()
    {
        gameObject.SetActive(true);
    }

    private void SetActive(AppEvent evt)
    {
        OpenObject();
    }
}
