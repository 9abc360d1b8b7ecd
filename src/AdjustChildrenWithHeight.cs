/*
 * Scales the direct children down so a layout preferredHeight tall fits this RectTransform's
 * height minus top and bottom padding; it runs only when OnCreate is called.
 */
using UnityEngine;

public class AdjustChildrenWithHeight : MonoBehaviour
{
    [SerializeField] private float verticalPadding;

    [SerializeField] private float preferredHeight = 1920f;

    public float ScaleValue { get; private set; }

    public void OnCreate()
    {
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        // E.g. height 1600 and padding 100 give 1400 / 1920 ≈ 0.73. Each call multiplies the
        // children's current scale again.
        float value = (rectTransform.rect.height - verticalPadding * 2f) / preferredHeight;
        if (value >= 1f)
        {
            ScaleValue = 1f;
        }
        else
        {
            ScaleValue = value;

            foreach (Transform child in transform)
            {
                Vector3 scale = child.localScale;
                child.localScale = new Vector3(scale.x * ScaleValue, scale.y * ScaleValue, scale.z);
            }
        }
    }
}
