/*
 * Shows the open-drawer image when the open button is clicked and hides it when the close button
 * is clicked, starting hidden. Clicks are ignored while TriggerElement.isDoElementAnim is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DrawerAnimController : MonoBehaviour
{
    [SerializeField]
    private Image OpenDrawer;
    [SerializeField]
    private Button OpenDrawerButton;
    [SerializeField]
    private Button CloseDrawerButton;

    void Awake()
    {
        OpenDrawer.gameObject.SetActive(false);
        OpenDrawerButton.onClick.AddListener(OnOpenDrawerClick);
        CloseDrawerButton.onClick.AddListener(OnCloseDrawerClick);
    }
    private void OnOpenDrawerClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        OpenDrawer.gameObject.SetActive(true);

    }
    private void OnCloseDrawerClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        OpenDrawer.gameObject.SetActive(false);
    }
    /// <summary>
    /// The null checks matter because a destroyed Unity object compares equal to null.
    /// </summary>
    private void OnDestroy()
    {
        if (OpenDrawerButton != null)
        {
            OpenDrawerButton.onClick.RemoveAllListeners();
        }
        if (CloseDrawerButton != null)
        {
            CloseDrawerButton.onClick.RemoveAllListeners();
        }
    }
}
