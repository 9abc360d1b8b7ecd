/*
 * Shrinks this RectTransform on Awake so the preferred width plus padding on both sides fits
 * Reg.ScreenSize.x, never enlarging it; ScaleValue records the factor used.
 */
using UnityEngine;

public class ScreenAdjustor : MonoBehaviour{

    [SerializeField] private float preferredWidth = 762f;
    [SerializeField] private float horizontalPadding = 150f;

    public float ScaleValue { get; private set; }

    private void Awake()
    {
        // Example: x = 900 gives (900 - 300) / 762, about 0.79, which is applied; x = 1100 gives
        // about 1.05, so ScaleValue is 1 and localScale is left untouched.
        float scale = (Reg.ScreenSize.x - horizontalPadding * 2) / preferredWidth;
        if (scale >= 1f)
        {
            ScaleValue = 1;
        }
        else
        {
            ScaleValue = scale;
            RectTransform rt = GetComponent<RectTransform>();
            rt.localScale = new Vector3(ScaleValue, ScaleValue, 1f);
        }
    }
}
