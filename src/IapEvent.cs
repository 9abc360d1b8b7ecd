/*
 * Thin wrappers that report IAP float-button and guide-dialog events through Reg.PlatformAPI as a
 * category and action pair, each with the label from GetLabel.
 */
using UnityEngine;

public static class IapEvent
{
    public static void LogFloatShow()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_float", "show", GetLabel());
    }

    public static void LogFloatClick()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_float", "click", GetLabel());
    }

    public static void LogGuideDialogShow()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "show", GetLabel());
    }

    public static void LogGuideDialogClose()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "close", GetLabel());
    }

    public static void LogGuidePurchase()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "purchase", GetLabel());
    }

    public static void LogGuidePurchaseSuccesss()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "purchase_success", GetLabel());
    }

    private static string GetLabel()
    {
        // Every event is sent with an empty label.
        return string.Empty;
    }
}
