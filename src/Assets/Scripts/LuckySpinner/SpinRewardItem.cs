/*
 * Draws one slot of the lucky spinner: SetItemValue fills the icon and caption from a reward's
 * type, SetHilightShowing marks the slot with a highlight, pointers and the selected background,
 * and SetSelected starts an endless pulse of the pointers and background that only Reset stops.
 * SetItemValue first restores the default visibility, so a slot can be reused for another reward.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SpinRewardItem : MonoBehaviour
{
    [SerializeField] Image itemBg;
    [SerializeField] Image itemImage;
    [SerializeField] Text itemText;

    [SerializeField] Image highlightImage;

    [SerializeField] Image topPointer;
    [SerializeField] Image bottomPointer;

    [SerializeField] Sprite defaultBg;
    [SerializeField] Sprite selectedBg;
    [SerializeField] Sprite emptyBg;
    [SerializeField] Sprite coinIcon;
    [SerializeField] Image boostFlag;

    [SerializeField] Image questinoMarkImage;

    /// <summary>
    /// Holds the looping pulse from SetSelected so Reset can kill it; null when no pulse is
    /// running.
    /// </summary>
    Sequence selectedAnim = null;

    public void SetItemValue(SpinRewardItemValue itemValue)
    {
        Sprite itemSprite = null;
        string itemValueText = null;

        //repeat set default visible
        itemBg.gameObject.SetActive(true);
        questinoMarkImage.gameObject.SetActive(false);
        boostFlag.gameObject.SetActive(false);
        itemBg.DOFade(1f, 0);

        // Each case picks a sprite and caption; the shared code after the switch then shows the
        // icon only when a sprite was chosen and the caption only when it is non-empty.
        switch (itemValue.itemType)
        {
            case SpinRewardItemType.CoinPack:
                // An item value of 50 shows as "+50" beside the coin icon.
                itemValueText = string.Format("+{0}", itemValue.itemValue);
                itemSprite = coinIcon;
                itemImage.gameObject.SetActive(true);
                questinoMarkImage.gameObject.SetActive(false);
                break;

            case SpinRewardItemType.RemoveAds:
                // Resources.Load returns null when the sprite is missing, which hides the icon
                // below.
                itemSprite = Resources.Load<Sprite>("Images/ic_small_no_ad");
                itemValueText = "5min";
                questinoMarkImage.gameObject.SetActive(false);

                break;

            case SpinRewardItemType.EscapeObject:
                BoostObject boostObject = GiftManager.Instance.GetboostObjectbyId(itemValue.itemValue);
                itemSprite = Resources.Load<Sprite>("Images/spin_" + boostObject.name);
                itemValueText = null;
                // The image hidden here is shown again after the switch because itemSprite is set;
                // the sprite name comes from the boost object's name.
                itemImage.gameObject.SetActive(false);
                itemText.gameObject.SetActive(false);
                boostFlag.gameObject.SetActive(true);
                //reposition boost image
                itemImage.rectTransform.anchoredPosition = new Vector2(0, 0);
                itemImage.sprite = itemSprite;
                itemImage.SetNativeSize();

                break;
            case SpinRewardItemType.Random:
                itemSprite = null;
                itemValueText = null;

                questinoMarkImage.gameObject.SetActive(true);
                break;

            case SpinRewardItemType.Empty:
                itemSprite = null;
                itemValueText = null;

                questinoMarkImage.gameObject.SetActive(false);

                highlightImage.gameObject.SetActive(false);
                itemText.gameObject.SetActive(false);

                topPointer.gameObject.SetActive(false);
                bottomPointer.gameObject.SetActive(false);

                questinoMarkImage.gameObject.SetActive(false);

                // Fades the background to fully transparent at once, so an empty slot shows
                // nothing while keeping its place.
                itemBg.DOFade(0, 0);

                break;
        }

        if (null != itemSprite)
        {
            itemImage.gameObject.SetActive(true);
            itemImage.sprite = itemSprite;
        }
        else
        {
            itemImage.gameObject.SetActive(false);
        }

        if (string.IsNullOrEmpty(itemValueText))
        {
            itemText.gameObject.SetActive(false);
        }
        else
        {
            itemText.text = itemValueText;
            itemText.gameObject.SetActive(true);
        }
    }


    public void SetHilightShowing(bool isShowing)
    {
        highlightImage.gameObject.SetActive(isShowing);
        topPointer.gameObject.SetActive(isShowing);
        bottomPointer.gameObject.SetActive(isShowing);

        if (isShowing)
        {
            itemBg.sprite = selectedBg;
        }
        else
        {
            itemBg.sprite = defaultBg;
        }

    }

    public void SetSelected()
    {
        // One cycle lasts 0.8 seconds: each pointer moves 0.1 units outward and back, 0.4 seconds
        // each way, while the background switches to the selected sprite at 0.4 and back to the
        // default at 0.8.
        float duration = 0.4f;

        selectedAnim = DOTween.Sequence();
        Sequence myTopPointerSeq = DOTween.Sequence();

        // The start heights are read now, so the pointers return to wherever they were at this
        // call.
        float topPointerY = topPointer.transform.position.y;

        myTopPointerSeq.Append(topPointer.transform.DOMoveY(topPointerY + 0.1f, duration));
        myTopPointerSeq.Append(topPointer.transform.DOMoveY(topPointerY , duration));

        Sequence myBottomPointerSeq = DOTween.Sequence();

        float bottomPointerY = bottomPointer.transform.position.y;

        myBottomPointerSeq.Append(bottomPointer.transform.DOMoveY(bottomPointerY - 0.1f, duration));
        myBottomPointerSeq.Append(bottomPointer.transform.DOMoveY(bottomPointerY, duration));

        Sequence myItemBgSeq = DOTween.Sequence();

        myItemBgSeq.AppendInterval(duration);
        myItemBgSeq.AppendCallback(() => { itemBg.sprite = selectedBg; });
        myItemBgSeq.AppendInterval(duration);
        myItemBgSeq.AppendCallback(() => { itemBg.sprite = defaultBg; });

        selectedAnim.Insert(0, myTopPointerSeq);
        selectedAnim.Insert(0, myBottomPointerSeq);

        selectedAnim.Insert(0, myItemBgSeq);

        // Loops forever and keeps running when Time.timeScale is zero; call Reset to stop it.
        selectedAnim.SetLoops(-1);
        selectedAnim.SetUpdate(true);

    }

    public void Reset()
    {
        if (null != selectedAnim)
        {
            // Kill(false) stops the sequence without jumping to its end, leaving the pointers and
            // background wherever the pulse was.
            selectedAnim.Kill(false);
            selectedAnim = null;
        }
    }

}
