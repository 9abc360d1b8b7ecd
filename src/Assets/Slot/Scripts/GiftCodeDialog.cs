/*
 * A dialog where the player types a gift code and submits it for verification. The check button
 * stays disabled while a request is pending. The result comes back as a GiftCodeCompleted event,
 * which closes the dialog on success or re-enables the button otherwise. The event listener is
 * added in Initialize and removed in WillClose along with the button handlers, so they last for
 * one opening of the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftCodeDialog : DialogBase<DialogContext>
{
    [SerializeField]
    private Button closeBtn;

    [SerializeField]
    private Button checkBtn;

    [SerializeField]
    private InputField codeInputField;

    private string requestCode;

    public override DialogType DialogType
    {
        get
        {
            return DialogType.GiftCodeDialog;
        }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        InitialButton();
        // The dialog stays invisible until the flash transition in DoOpenAction sets alpha to 1.
        canvasGroup.alpha = 0f;

        // The string names the handler method OnGiftCodeCompleted below, so the two must stay in
        // step, and the same arguments must be used for removal in WillClose.
        Reg.EventDispatcher.AddEventListener(AppEventType.GiftCodeCompleted, "OnGiftCodeCompleted", this, false);
    }

    private void InitialButton()
    {
        closeBtn.onClick.AddListener(OnCloseClick);
        checkBtn.onClick.AddListener(OnCheckClick);
    }

    protected override void DoOpenAction()
    {
        TransitionBase.DoTransition(TransitionType.Flash, delegate
        {
            canvasGroup.alpha = 1f;
        });
    }

    protected override void DoCloseAction()
    {
        TransitionBase.DoTransition(TransitionType.Flash, DidClose);
    }

    protected override void WillClose()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.GiftCodeCompleted, "OnGiftCodeCompleted", this, false);
        RemoveAllButtonHandlers();
        base.WillClose();
    }

    private void RemoveAllButtonHandlers()
    {
        closeBtn.onClick.RemoveAllListeners();
        checkBtn.onClick.RemoveAllListeners();
    }

    private void OnCloseClick()
    {
        SoundHelper.Button();
        Close();

        Reg.PlatformAPI.ReportEvent("GiftCodeDialog", "close", string.Empty);
    }

    private void OnCheckClick()
    {
        // The text is trimmed, so a code of only spaces counts as empty and is rejected before any
        // request is made.
        string code = codeInputField.text.Trim();
        if (IsInvalid(code))
        {
            Reg.PlatformAPI.ShowToast("Please enter correct gift code.");
            return;
        }

        // The button is disabled before the request to block a double submission. A false return
        // means no request was started, so the button is re-enabled at once.
        checkBtn.interactable = false;
        if (MonoSingleton<GiftCodeManager>.Instance.TryVerifyGiftCode(code))
        {
            // The code is kept so that the success report can include it, and it is cleared after
            // any result.
            requestCode = code;
        }
        else
        {
            checkBtn.interactable = true;
            Reg.PlatformAPI.ShowToast("Network error.");
        }
    }

    private bool IsInvalid(string value)
    {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// Any status other than Ok, including the network-error response, leaves the dialog open and
    /// lets the player try again.
    /// </summary>
    void OnGiftCodeCompleted(AppEvent<GiftCodeResponse> evt)
    {
        var response = evt.Data;
        switch (response.status)
        {
            case GiftCodeResponse.Status.Ok:
                Reg.PlatformAPI.ReportEvent("gift_code", "success_callback", requestCode);
                Close();
                break;
            default:
                checkBtn.interactable = true;
                break;
        }
        requestCode = null;
    }
}
