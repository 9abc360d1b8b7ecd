/*
 * While enabled through SetActive, counts time in Update and plays a one-second hint every 10
 * seconds. In the hint, the object wobbles in rotation, bobs up and back, and pulses the light
 * image's alpha, with all three running in parallel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintWarnAnimation : MonoBehaviour
{
    [SerializeField]
    private Image lightImage;
    private const float waitTime = 10;
    private float currentTime;
    private bool isActive;
    private Sequence tweener;

    public void DoHintAnim()
    {
        // The previous hint is killed first, so a new hint replaces the old one rather than
        // overlapping it.
        tweener.Kill();
        tweener = null;
        tweener = DOTween.Sequence();
        var leftRotation = DOTween.Sequence();
        // The rotation swings through shrinking angles, 15, -12, 9, -6 and then 0 degrees, at 0.2
        // s each for one second in total.
        leftRotation.Append(transform.DOLocalRotate(new Vector3(0, 0, 15), 0.2f));
        leftRotation.Append(transform.DOLocalRotate(new Vector3(0, 0, -12), 0.2f));
        leftRotation.Append(transform.DOLocalRotate(new Vector3(0, 0, 9), 0.2f));
        leftRotation.Append(transform.DOLocalRotate(new Vector3(0, 0, -6), 0.2f));
        leftRotation.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f));
        tweener.Append(leftRotation);

        var up = DOTween.Sequence();
        // The bob rises by waitTime (10) local units over 0.5 s. Both targets are read now, so the
        // bob returns to wherever the transform sits at this call.
        up.Append(transform.DOLocalMoveY(transform.localPosition.y + waitTime, 0.5f));
        up.Append(transform.DOLocalMoveY(transform.localPosition.y, 0.5f));
        tweener.Join(up);

        var lightFx = DOTween.Sequence();
        lightFx.Append(lightImage.DOFade(1, 0.2f));
        lightFx.Append(lightImage.DOFade(0.5f, 0.2f));
        lightFx.Append(lightImage.DOFade(1, 0.2f));
        lightFx.Append(lightImage.DOFade(0.5f, 0.2f));
        lightFx.Append(lightImage.DOFade(0, 0.2f));
        tweener.Join(lightFx);
    }

    private void OnDestroy()
    {
        tweener.Kill();
        tweener = null;
    }

    public void SetActive(bool value, bool resetTime = true)
    {
        isActive = value;
        // Passing false keeps the accumulated time, so pausing and resuming does not restart the
        // 10-second wait.
        if (resetTime)
        {
            currentTime = 0;
        }
    }

    private void Update()
    {
        if (isActive)
        {
            if (currentTime < waitTime)
            {
                currentTime += Time.deltaTime;
            }
            else
            {
                currentTime = 0;
                DoHintAnim();
            }
        }
    }
}
