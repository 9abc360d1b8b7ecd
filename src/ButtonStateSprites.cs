/*
 * Serializable holder of one sprite per button state, edited as a nested field in the inspector.
 */
using UnityEngine;

/// <summary>
/// 按钮状态对应的图片
/// </summary>
[System.Serializable]
public class ButtonStateSprites
{
    public Sprite NormalSprite;
    public Sprite HighlightedSprite;
    public Sprite PressedSprite;
    public Sprite DisabledSprite;
}
