/*
 * Holds only a public reference to the hint Button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 线索（大脑）提示按钮
/// </summary>
public class ExtendHintButton : MonoBehaviour
{
    public Button BrainHintButton;
}
