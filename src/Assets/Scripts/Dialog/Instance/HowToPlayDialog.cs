/*
 * How-to-play dialog with one close button: Initialize wires it after the base setup, and a click
 * plays the button sound and closes. WillClose removes the button's listeners before the base
 * close runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩法说明弹窗
/// </summary>
public class HowToPlayDialog : DialogBase<DialogContext>
{
    [SerializeField]
    private Button closeButton;

    public override DialogType DialogType
    {
        get { return DialogType.HowToPlayDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        closeButton.onClick.AddListener(OnCloseClicked);
    }

    protected override void WillClose()
    {
        closeButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    private void OnCloseClicked()
    {
        SoundHelper.Button();
        Close();
    }
}
