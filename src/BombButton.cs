/*
 * Shows the bomb cost. While the stored free-bomb count is nonzero it shows that count in place of
 * the coin icon; otherwise it shows a fixed coin price of 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class BombButton : MonoBehaviour
{
    [SerializeField]
    private Text price;
    [SerializeField]
    private Text freeText;
    [SerializeField]
    private Image coinImage;

    public string Price
    {
        get
        {
            return price.text;
        }
        set
        {
            price.text = value;
        }
    }

    public void UpdatePrice()
    {
        int freeCnt = CPlayerPrefs.GetInt("user_free_bomb_count", 5);
        // An unset key counts as 5 free bombs. Only exactly 0 switches to the paid display, so any
        // other count shows as free.
        if (freeCnt == 0)
        {
            coinImage.gameObject.SetActive(true);
            freeText.gameObject.SetActive(false);
            price.text = string.Format("{0}", 60);
        }
        else
        {
            coinImage.gameObject.SetActive(false);
            freeText.gameObject.SetActive(true);
            freeText.text = string.Format("{0}", freeCnt);
        }
    }
}
