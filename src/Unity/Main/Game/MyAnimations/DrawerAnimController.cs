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
        OpenDrawerButton.onClick.AddListener(OnOpenDeskClick);
        CloseDrawerButton.onClick.AddListener(OnCloseDeskClick);
    }
    private void OnOpenDeskClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        OpenDrawer.gameObject.SetActive(true);

    }
    private void OnCloseDeskClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        OpenDrawer.gameObject.SetActive(false);
    }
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
