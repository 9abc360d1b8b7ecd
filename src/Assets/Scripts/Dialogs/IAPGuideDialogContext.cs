/*
 * Carries the source string and the SkuInfo for the IAP guide dialog; both are set once, in the
 * constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPGuideDialogContext : DialogContext
{
    public IAPGuideDialogContext(string source,SkuInfo skuInfo) : base(null)
    {
        Source = source;
        SkuInfo = skuInfo;
    }
    public string Source { get; private set; }

    public SkuInfo SkuInfo { get; private set; }
}
