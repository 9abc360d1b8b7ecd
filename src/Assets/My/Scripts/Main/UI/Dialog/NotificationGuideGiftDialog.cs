/*
 * Asks the player to allow notifications: OK requests them through PlatformAPI and then closes,
 * while close only dismisses the dialog.
 */
using UnityEngine;
using static Reg;
using UnityEngine.UI;

public class NotificationGuideGiftDialog : DialogBase<DialogContext>{

    public override DialogType DialogType {
        get {
            return DialogType.NotificationGuideDialog;
        }
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    public void OnOKButtonClicked() {
        PlatformAPI.RequestNotification();
        Close();
    }

    public void OnCloseClicked() {
        Close();
    }

}
