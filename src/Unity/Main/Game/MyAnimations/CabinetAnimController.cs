/*
 * Toggles a cabinet's glass panel and its two doors from their buttons, ignoring every click while
 * TriggerElement.isDoElementAnim is set. Awake wires the buttons and sets the closed look. Each
 * accepted click flips a private flag: the glass swaps sprites, and each door instantly fades its
 * image in or out and shows or hides that image's children.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class CabinetAnimController : MonoBehaviour
{
    [SerializeField]
    private Image glass;


    [SerializeField]
    private Image doorRight;
    [SerializeField]
    private Image doorLeft;


    [SerializeField]
    private Sprite glassOpen;
    [SerializeField]
    private Sprite glassClose;

    [SerializeField]
    private Button glassButton;

    [SerializeField]
    private Button doorRightButton;
    [SerializeField]
    private Button doorLeftButton;

    /// <summary>
    /// Each flag starts false, matching the closed state Initialize sets up.
    /// </summary>
    private bool isGlassOpen;
    private bool isDoorLeftOpen;
    private bool isDoorRightOpen;


    void Awake()
    {
        Initialize();
    }
    private void Initialize()
    {

        glass.sprite = glassClose;
        // Zero-duration fades hide both door images until a door's open branch brings its image
        // back.
        doorLeft.DOFade(0, 0);
        doorRight.DOFade(0, 0);
        // With the pivot on the right edge, the half-width scale applied when opening shrinks the
        // glass button toward its right side, not its centre.
        glassButton.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
        glassButton.onClick.AddListener(OnGlassClick);
        doorLeftButton.onClick.AddListener(OnDoorLeftClick);
        doorRightButton.onClick.AddListener(OnDoorRightClick);
    }


    private void OnGlassClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        isGlassOpen = !isGlassOpen;
        if (isGlassOpen)
        {
            glass.sprite = glassOpen;
            glassButton.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 1);
        }
        else
        {
            glass.sprite = glassClose;
            glassButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1);
        }

    }
    private void OnDoorLeftClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        isDoorLeftOpen = !isDoorLeftOpen;
        if (isDoorLeftOpen)
        {
            doorLeft.DOFade(1, 0);
            // The button keeps its full height but narrows to 31% of its width while the door is
            // open. Closing restores full width.
            doorLeftButton.GetComponent<RectTransform>().localScale = new Vector3(0.31f, 1);
            foreach (Transform item in doorLeft.transform)
            {
                item.gameObject.SetActive(true);
            }
        }
        else
        {
            doorLeft.DOFade(0, 0);
            doorLeftButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1);
            foreach (Transform item in doorLeft.transform)
            {
                item.gameObject.SetActive(false);
            }
            // The button is turned back on after the loop, which keeps it clickable if it is one
            // of the door image's children that the loop just hid.
            doorLeftButton.gameObject.SetActive(true);
        }
    }
    private void OnDoorRightClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        isDoorRightOpen = !isDoorRightOpen;
        if (isDoorRightOpen)
        {
            doorRight.DOFade(1, 0);
            doorRightButton.GetComponent<RectTransform>().localScale = new Vector3(0.31f, 1);
            foreach (Transform item in doorRight.transform)
            {
                item.gameObject.SetActive(true);
            }
        }
        else
        {
            doorRight.DOFade(0, 0);
            doorRightButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1);
            foreach (Transform item in doorRight.transform)
            {
                item.gameObject.SetActive(false);
            }
            // As with the left door, this restores the button in case the child loop hid it.
            doorRightButton.gameObject.SetActive(true);
        }
    }
}
