/*
 * A level door drawn as a closed and an opened image. Open shows the opened image, then either
 * fades the closed one out over half a second and hides it, or hides it at once. ShowTryOpenAnim
 * shakes the closed image for a second and then dispatches OnGuideDoorAnimFinish. Both use one
 * sequence field that is killed before a new one starts and on destroy, so a shake cut short by
 * Open never sends its event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡的门：答对后打开；第一关引导时先试着开一下
/// </summary>
public class Door : MonoBehaviour
{
    [SerializeField] private Image closedImage;
    [SerializeField] private Image openedImage;

    private Sequence tweener;

    /// <summary>
    /// 开门：关着的门（淡出）换成打开的门
    /// </summary>
    public void Open(bool withAnim)
    {
        KillTweener();
        openedImage.gameObject.SetActive(true);
        if (withAnim)
        {
            tweener = DOTween.Sequence();
            tweener.Append(closedImage.DOFade(0, 0.5f));
            tweener.AppendCallback(() => closedImage.gameObject.SetActive(false));
        }
        else
        {
            closedImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 试着开门（门晃动），结束后通知引导
    /// </summary>
    public void ShowTryOpenAnim()
    {
        KillTweener();
        tweener = DOTween.Sequence();
        tweener.Append(closedImage.transform.DOShakePosition(1f, 10f));
        tweener.AppendCallback(() => Reg.EventDispatcher.DispatchEvent(AppEventType.OnGuideDoorAnimFinish));
    }

    private void OnDestroy()
    {
        KillTweener();
    }

    private void KillTweener()
    {
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
    }
}
