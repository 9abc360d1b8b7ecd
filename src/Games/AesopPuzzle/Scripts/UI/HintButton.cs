/*
 * Shows the hint price: a coin icon with a fixed 60 when the stored free hint count is 0,
 * otherwise the stored count in place of the coin icon.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class HintButton : MonoBehaviour
{
    [SerializeField]
    private Text price;

    [SerializeField]
    private Text freeText;
    
    [SerializeField]
    private Image coinImage;
    private void Start()
    {
        UpdatePrice();
    }

    public void UpdatePrice()
    {
        var freeCount = CPlayerPrefs.GetInt("user_free_hint_count", 0);
        if (freeCount == 0)
        {
            coinImage.gameObject.SetActive(true);
            freeText.gameObject.SetActive(false);
            price.text = $"{60}";
        }
        else
        {
            coinImage.gameObject.SetActive(false);
            freeText.gameObject.SetActive(true);
            freeText.text = $"{freeCount}";
        }
    }
}
