/*
 * Shrinks the direct children once, in Awake, so a layout designed preferredWidth wide fits the
 * screen width minus padding on both sides.
 */
using UnityEngine;

public class AdjustChildren : MonoBehaviour
{
    [SerializeField]
    private float horizontalPadding;

    [SerializeField]
    private float preferredWidth = 1080f;

    public float ScaleValue { get; private set; }

    void Awake()
    {
        // E.g. width 900 and padding 30 give (900 - 60) / 1080 ≈ 0.78. Only the x and y scale are
        // multiplied, and a ratio of 1 or more leaves the children as they are.
        float value = (Reg.ScreenSize.x - this.horizontalPadding * 2f) / this.preferredWidth;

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
