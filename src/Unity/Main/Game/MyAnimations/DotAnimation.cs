/*
 * Reveals a row of dot images one at a time, one step every 0.7 seconds, in Update. Once all are
 * shown, it fades them out together and starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DotAnimation : MonoBehaviour
{

    [SerializeField]
    private Image[] dots;

    private bool isPlaying;
    private float elapsedTime;
    /// <summary>
    /// Starts at 0, so the first Play shows the first dot at once. After each fade it is set to -1,
    /// so the next step brings it back to 0.
    /// </summary>
    private int currentIndex;
    private bool paused;
    private readonly float interval = 0.7f;
    private Sequence tweener;

    private void OnDestroy()
    {
        tweener.Kill();
        tweener = null;
    }

    public void Play()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            SetFrame();
        }
    }

    public void Stop()
    {
        isPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlaying && !paused)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= interval)
            {
                currentIndex++;
                SetFrame();
            }
        }
    }

    private void SetFrame()
    {
        elapsedTime = 0;
        for (int i = 0; i < dots.Length; i++)
        {
            // Dots up to and including currentIndex are shown. With 3 dots, index 1 shows dots 0
            // and 1.
            bool isShow = i <= currentIndex;
            if (dots[i].gameObject.activeSelf != isShow)
            {
                dots[i].gameObject.SetActive(isShow);
            }
        }
        // With 3 dots, the index reaches 3 at about 2.1 s. All dots stay visible, Update stops
        // counting, and the fade starts.
        if (currentIndex == dots.Length)
        {
            paused = true;
            FadeOut();
        }
    }

    private void FadeOut()
    {
        if (tweener == null)
        {
            tweener = DOTween.Sequence();
            foreach (var image in dots)
            {
                tweener.Join(image.DOFade(0, 0.4f));
            }
            tweener.OnComplete(() =>
            {
                foreach (var image in dots)
                {
                    image.gameObject.SetActive(false);
                    UnityUtil.SetAlpha(image, 1);
                }
                paused = false;
                currentIndex = -1;
            });
            // The sequence is kept alive so Restart replays the same fade every cycle. Its
            // completion callback hides the dots, restores full alpha and resumes counting.
            tweener.SetAutoKill(false);
        }
        tweener.Restart();
    }
}
