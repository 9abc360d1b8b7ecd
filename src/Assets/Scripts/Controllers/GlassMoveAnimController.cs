/*
 * Swaps an image between its closed and open sprites on each button click, and halves the button's
 * horizontal scale while open and restores it when closed. Clicks are ignored while
 * TriggerElement.isDoElementAnim is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlassMoveAnimController : MonoBehaviour
{
    [SerializeField] private Image glass;
    [SerializeField] private Sprite glassOpen;
    [SerializeField] private Sprite glassClose;
    [SerializeField] private Button glassButton;

    private bool isGlassOpen;
    
    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        glass.sprite = glassClose;
        // Moving the pivot to the right edge (x = 1) makes the halved scale shrink the button
        // toward its right side, so the right edge stays in place.
        glassButton.GetComponent<RectTransform>().pivot = new Vector2(1,0.5f);
        glassButton.onClick.AddListener(OnGlassClick);
    }

    private void OnGlassClick()
    {
        if (TriggerElement.isDoElementAnim) return;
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

    private void OnDestroy()
    {
       if(glassButton != null) glassButton.onClick.RemoveAllListeners(); 
    }
}
