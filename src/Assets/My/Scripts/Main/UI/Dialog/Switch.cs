/*
 * Reset(true) shows the on image and hides the off one, and Reset(false) does the reverse.
 */
using UnityEngine;

/// <summary>
/// 开关按钮的开/关图
/// </summary>
public class Switch : MonoBehaviour
{
    [SerializeField] private GameObject onImage;
    [SerializeField] private GameObject offImage;

    public void Reset(bool on)
    {
        onImage.SetActive(on);
        offImage.SetActive(!on);
    }
}
