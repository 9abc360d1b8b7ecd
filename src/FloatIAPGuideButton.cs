/*
 * Floating purchase-offer button that is visible only while the IAP guide window is open. Start
 * reads the window state and discount. FixedUpdate refreshes the countdown each physics tick and,
 * once the window lapses, broadcasts HideFloatIAPGuide, whose handler here deactivates the object.
 * A click logs analytics and stacks the guide dialog with the same SkuInfo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FloatIAPGuideButton : MonoBehaviour
{
    [SerializeField]
    private Button btn;
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private Text offText;

    private bool isShowFloatGuide;
    private Sequence showFinishGuideSeq;
    private SkuInfo skuInfo;

    private void Start()
    {
        btn.onClick.AddListener(OnButtonClicked);
        isShowFloatGuide = IapStrategy.IsInIAPGuideShowTime();
        skuInfo = TestHelper.GetIAPGuidePayableUnit();
        offText.text = string.Format("{0}%", skuInfo.Off);
        // An inactive object gets no FixedUpdate calls, so a button hidden here stays hidden
        // unless something reactivates it.
        gameObject.SetActive(isShowFloatGuide);
        Reg.EventDispatcher.AddEventListener(AppEventType.HideFloatIAPGuide, "HideFloatIAPGuide", this);
    }

    private void OnDestroy()
    {
        btn.onClick.RemoveListener(OnButtonClicked);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.HideFloatIAPGuide, "HideFloatIAPGuide", this);
    }

    private void FixedUpdate()
    {
        if(!isShowFloatGuide)
        {
            return;
        }
        if (IapStrategy.IsInIAPGuideShowTime())
        {
            timeText.text = IapStrategy.GetIAPGuideTimeLeft();
        }
        else
        {
            // The flag is cleared before dispatching, so this branch broadcasts once even though
            // the handler also clears it.
            isShowFloatGuide = false;
            Reg.EventDispatcher.DispatchEvent(AppEventType.HideFloatIAPGuide);
        }
    }

    private void OnButtonClicked()
    {
        FirebaseAnalyticsUtil.recordUserBehavior("iap_float_btn_clk");
        IAPGuideDialogContext context = new IAPGuideDialogContext("game", skuInfo);
        DialogManager.ShowDialog(DialogType.IAPGuideDialog, context, DialogShowOption.STACK);
        IapEvent.LogFloatClick();
    }

    private void HideFloatIAPGuide(AppEvent evt)
    {
        gameObject.SetActive(false);
        isShowFloatGuide = false;
    }
}
