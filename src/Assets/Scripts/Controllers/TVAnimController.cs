/*
 * On click, hides the TV button and activates the opened-TV object, unless
 * TriggerElement.isDoElementAnim is true. Nothing here reverses the swap.
 */
using UnityEngine;
using UnityEngine.UI;

public class TVAnimController : MonoBehaviour
{
    [SerializeField] private Button interactTVButton;
    [SerializeField] private GameObject openTV;

    private void Awake()
    {
        interactTVButton.onClick.AddListener(OnTVClick);
    }

    private void OnTVClick()
    {
        if (TriggerElement.isDoElementAnim) return;

        interactTVButton.gameObject.SetActive(false);
        openTV.gameObject.SetActive(true);
    }
}
