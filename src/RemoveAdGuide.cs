/*
 * Remove-ads tutorial that TryTriggerSelf starts once per stored flag. Step 1 highlights the shop
 * entry with a hint after half a second, and the hint's callback opens the shop dialog and
 * advances. Step 2 advances again at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdGuide : GuideObject
{
    [SerializeField]
    private GameObject shopEntry;
    public override string GroupKey
    {
        get
        {
            return "removeAdsGuide";
        }
    }

    public override bool TryTriggerSelf()
    {
        bool checkHasAd = true;
        // Starts only when interstitial ads are on, no rate-us prompt is due at this level and the
        // flag is unset; the flag is stored before MoveNext so the guide is not started again.
        if(checkHasAd && Reg.IsShowInterstitialAd && UserStrategy.IsShowRateUs(GameData.CurrentLevel) == false && CPlayerPrefs.GetBool("removeAdsGuide") == false)
        {
            CPlayerPrefs.SetBool("removeAdsGuide", true);
            MoveNext();
            return true;
        }
        DoAction();
        return false;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    protected override void DoAction()
    {
        base.DoAction();
        switch (guideRecord.StepId)
        {
            case 1:
                Timer.Schedule(0.5f, () =>
                {
                    // An unassigned or destroyed shop entry skips the highlight and just advances.
                    if (shopEntry == null)
                    {
                        MoveNext();
                        return;
                    }
                    SetElements(new GameObject[] { shopEntry.gameObject });
                    Show(shopEntry.transform.position,3f,string.Empty, "You can remove ads in the shop",()=> {
                        DialogManager.ShowDialog(DialogType.ShopDialog, new DialogContext("main"), DialogShowOption.STACK);
                        MoveNext();
                    });
                }, this);
                break;
            case 2:
                MoveNext();
                break;
        }
    }
}
