/*
 * Verifies gift codes through the platform API and turns the platform's JSON reply into a
 * GiftCodeResponse, which is broadcast as GiftCodeCompleted. Codes come from the dialog or from an
 * app-open command "giftcode" that carries a "code" parameter. A started request shows the loading
 * dialog. The result and error callbacks both end the loading, report analytics, toast failures
 * and dispatch the event, so any waiting UI is released either way.
 */
using System;
using static Reg;
using UnityEngine;
using SimpleJSON;

public class GiftCodeManager : MonoSingleton<GiftCodeManager>
{
    private bool isMonitoring;

    protected override void Awake()
    {
        base.Awake();
        StartMonitoring();
    }

    protected override void OnDestroy()
    {
        StopMonitoring();
        base.OnDestroy();
    }

    public bool TryVerifyGiftCode(string giftcode)
    {
        bool ret = PlatformAPI.TryVerifyGiftCode(giftcode);
        if (ret)
        {
            LoadingDialog.StartLoading();
        }
        return ret;
    }

    public void StartMonitoring()
    {
        // This guard keeps the handler from being subscribed twice and lets StopMonitoring
        // unsubscribe exactly once.
        if (isMonitoring)
        {
            return;
        }

        isMonitoring = true;
        // The command the app was opened with is handled before subscribing, so a code given at
        // launch is verified as well as ones that arrive later.
        HandleOpenCommand(ApplicationStart.Instance.OpenCommand, ApplicationStart.Instance.OpenParameters);
        ApplicationStart.Instance.InterAppAction += HandleOpenCommand;
    }

    public void StopMonitoring()
    {
        if (!isMonitoring)
        {
            return;
        }

        isMonitoring = false;
        ApplicationStart.Instance.InterAppAction -= HandleOpenCommand;
    }

    void HandleOpenCommand(string command, System.Collections.Generic.Dictionary<string, string> parameters)
    {
        // Any other command, a null parameter map or a missing "code" key is ignored without
        // feedback.
        if (command != "giftcode") { return; }
        if (null == parameters) { return; }
        if (!parameters.ContainsKey("code")) { return; }

        string giftcode = parameters["code"];
        // The return value is dropped here, so when a code from an open command fails to start a
        // request, no toast is shown.
        TryVerifyGiftCode(giftcode);
    }

    void OnGiftCodeVerificationCallback(string value)
    {
        LoadingDialog.EndLoading();
        var response = new GiftCodeResponse();
        try
        {
            // Reply codes map as follows: 0 is Ok, 101 is NoCode, 201 and 303 are Invalid, 301 is
            // Failed, 302 is Expired, and anything else is Unknown. Every non-zero reply carries
            // the server's "msg".
            var jsonObj = JSON.Parse(value);
            var result = jsonObj["code"].AsInt;
            switch (result)
            {
                case 0:
                    response.status = GiftCodeResponse.Status.Ok;
                    //判断是否有奖励钻石
                    if (jsonObj["data"]["params"]["diamond"] != null)
                    {
                        response.diamond = jsonObj["data"]["params"]["diamond"].AsInt;

                    }
                    else
                    {
                        response.diamond = 0;
                    }
                    break;
                case 101:
                    response.status = GiftCodeResponse.Status.NoCode;
                    response.message = jsonObj["msg"].Value;
                    break;
                case 201:
                    response.status = GiftCodeResponse.Status.Invalid;
                    response.message = jsonObj["msg"].Value;
                    break;
                case 301:
                    response.status = GiftCodeResponse.Status.Failed;
                    response.message = jsonObj["msg"].Value;
                    break;
                case 302:
                    response.status = GiftCodeResponse.Status.Expired;
                    response.message = jsonObj["msg"].Value;
                    break;
				case 303:
                    response.status = GiftCodeResponse.Status.Invalid;
                    response.message = jsonObj["msg"].Value;
					break;
                default:
                    response.status = GiftCodeResponse.Status.Unknown;
                    response.message = jsonObj["msg"].Value;
                    break;
            }
        }
        catch (Exception e)
        {
            // A reply that can't be parsed or read becomes Unknown with a generic message, so the
            // event is still dispatched below.
            response.status = GiftCodeResponse.Status.Unknown;
            response.message = "Unknown error.";
        }

        if (response.status == GiftCodeResponse.Status.Ok)
        {
            Reg.PlatformAPI.ReportEvent("gift_code", "success", string.Empty);
            // Only a positive diamond amount is reported as a balance change and added through
            // AddCoinsAnimate, so a reward of 0 adds nothing.
            if (response.diamond > 0)
            {
                Reg.PlatformAPI.ReportEvent("balance_change", "gift_code", response.diamond.ToString());

                    AddCoinsAnimate.AddCoins(response.diamond);
            }
        }
        else
        {
            Reg.PlatformAPI.ReportEvent("gift_code", "fail", string.Empty);
            // A failure with an empty server message shows no toast.
            if (!string.IsNullOrEmpty(response.message))
            {
                Reg.PlatformAPI.ShowToast(response.message);
            }
        }

        Reg.EventDispatcher.DispatchEvent<GiftCodeResponse>(AppEventType.GiftCodeCompleted, response);
    }

    /// <summary>
    /// Transport errors ignore the value passed in and always produce Unknown with "Network
    /// error.", which makes the dialog re-enable its button.
    /// </summary>
    void OnGiftCodeVerificationError(string value)
    {
        LoadingDialog.EndLoading();
        GiftCodeResponse giftCodeRes = new GiftCodeResponse()
        {
            status = GiftCodeResponse.Status.Unknown,
            message = "Network error."
        };

        Reg.PlatformAPI.ShowToast(giftCodeRes.message);

        Reg.EventDispatcher.DispatchEvent<GiftCodeResponse>(AppEventType.GiftCodeCompleted, giftCodeRes);
    }
}
