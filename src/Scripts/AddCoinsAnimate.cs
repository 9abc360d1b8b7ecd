/*
 * Shows a coin reward as a dialog. The static AddCoins methods push it through DialogManager with
 * a context; Initialize copies the context into fields and sets up the "+N" text; opening starts a
 * single DOTween sequence that flies coin images to the coin counter, credits the coins, fades the
 * text and closes the dialog. The coins are credited once: the sequence callback zeroes
 * willAddAmount after crediting, and WillClose credits whatever is still owed if the dialog closes
 * early. The sequence ignores time scale, so it runs even while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddCoinsAnimateContext : DialogContext
{
    public AddCoinsAnimateContext(int coins, bool isShowText, bool isShowBg, TweenCallback callback, 
        string sortingLayerName = null, string from = null) : base(from)
    {
        Coins = coins;
        Callback = callback;
        SortingLayerName = sortingLayerName;
        IsShowText = isShowText;
        IsShowBg = isShowBg;
    }

    public int Coins { get; protected set; }
    public TweenCallback Callback { get; protected set; }
    public string SortingLayerName { get; protected set; }
    public bool IsShowText { get; protected set; }
    public bool IsShowBg { get; protected set; }
}

public class AddCoinsAnimate : DialogBase<AddCoinsAnimateContext>
{
    [SerializeField] protected Image bg;
    [SerializeField] protected Image coinImage;
    [SerializeField] protected Text countText;

    [SerializeField] protected RectTransform animContainer;

    public override DialogType DialogType
    {
        get
        {
            return DialogType.AddCoinsAnimate;
        }
    }

    /// <summary>
    /// Caller's callback; it runs 1 second into the sequence and is dropped if the dialog closes
    /// before then.
    /// </summary>
    private TweenCallback callback;
    /// <summary>
    /// Coins still owed to the player; 0 means they have already been credited.
    /// </summary>
    private int willAddAmount;
    private Sequence addTweener;

    public static void AddCoins(int coins, TweenCallback callback = null,
        string sortingLayerName = null, string from = null)
    {
        DialogManager.ShowDialog(DialogType.AddCoinsAnimate, 
            new AddCoinsAnimateContext(coins, false, false, callback, sortingLayerName, from),
            DialogShowOption.STACK);
    }

    public static void AddCoins(int coins, bool showText, bool showBg, TweenCallback callback = null,
        string sortingLayerName = null, string from = null)
    {
        DialogManager.ShowDialog(DialogType.AddCoinsAnimate,
            new AddCoinsAnimateContext(coins, showText, showBg, callback, sortingLayerName, from),
            DialogShowOption.STACK);
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        if (!string.IsNullOrEmpty(dialogContext.SortingLayerName))
        {
            // Overrides the Canvas sorting layer so the animation can draw above the caller's
            // layer; this requires a Canvas component on the same object.
            sortingLayerName = dialogContext.SortingLayerName;
            var canvas = GetComponent<Canvas>();
            canvas.sortingLayerName = sortingLayerName;
        }

        willAddAmount = dialogContext.Coins;
        this.callback = dialogContext.Callback;
        bg.gameObject.SetActive(dialogContext.IsShowBg);
        countText.gameObject.SetActive(dialogContext.IsShowText);
        // With From(), the text starts fully transparent and fades in to its current alpha over
        // 0.25 s.
        countText.DOFade(0, 0.25f).From();
        countText.text = string.Format("+{0}", willAddAmount);
    }

    protected override void DoOpenAction()
    {
        PlayAddingAnim();
    }

    private void PlayAddingAnim()
    {
        // Without the coin template or the container there is nothing to animate, so the dialog
        // closes at once.
        if (null == coinImage || null == animContainer)
        {
            CloseImmediate();
            return;
        }
        var targetPos = CoinCanvas.GetCoinPosition();
        addTweener = DOTween.Sequence();
        addTweener.AppendInterval(0.01f); // preload some render operations, protect fps reduce

        // The number of flying coins comes from UserStrategy and is not the credited amount
        // itself.
        int animWillAdd = UserStrategy.CalculateAnimDiamond(willAddAmount);
        float interval = 0.07f;
        float appearTime = 0.05f;
        for (int i = 1; i < animWillAdd + 1; i++)
        {
            var diamondAnimObj = Instantiate<Image>(coinImage);
            diamondAnimObj.transform.SetParent(animContainer);
            diamondAnimObj.transform.localScale = Vector3.zero;
            diamondAnimObj.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-30f, 30f));
            diamondAnimObj.transform.position += (Vector3)Random.insideUnitCircle * 0.5f;
            diamondAnimObj.SetAlpha(0f);
            diamondAnimObj.gameObject.SetActive(true);

            Sequence sequence = DOTween.Sequence();

            sequence.Append(
                diamondAnimObj.transform.DOScale(1.2f, appearTime + 0.05f).SetEase(Ease.OutBack));
            sequence.Join(diamondAnimObj.DOFade(1f, appearTime));
            // Hold time before a coin flies off; e.g. with 3 coins, coin 1 holds 0.15 + 0.14 + 0.1
            // = 0.39 s and coin 3 holds 0.15 + 0 - 0.1 = 0.05 s.
            sequence.AppendInterval(
                 appearTime * animWillAdd
                 + interval * (animWillAdd - i)
                 + (animWillAdd - 1 - i) * 0.1f);
            sequence.Append(
            diamondAnimObj.transform.DOMove(targetPos, 0.4f).SetEase(Ease.InBounce));
            sequence.Join(diamondAnimObj.transform.DOScale(Vector3.one, 0.4f));
            // Each coin copy destroys itself after reaching the counter.
            sequence.OnComplete(() =>
            {
                if (null != diamondAnimObj)
                {
                    Destroy(diamondAnimObj.gameObject);
                }
            });

            // Join starts every coin sequence at the same point and SetDelay staggers them, e.g.
            // 0.07, 0.14 and 0.21 s for three coins.
            addTweener.Join(sequence.SetDelay(i * interval));
        }

        // Fixed at 1 s, whatever the coin count.
        if (callback != null)
            addTweener.InsertCallback(1f, callback);

        // The text fades at coins × 0.07 + 0.4 s, e.g. 1.1 s for 10 coins.
        addTweener.InsertCallback(animWillAdd * interval + 0.4f,
            () =>
            {
                countText.DOFade(0, 0.25f);
            });

        // Coins are credited at a fixed 0.8 s, possibly before every coin has landed; zeroing the
        // amount stops WillClose from crediting it again.
        addTweener.InsertCallback(0.8f,
            () =>
            {
                if (willAddAmount > 0)
                {
                    CurrencyManager.AddCoins(willAddAmount, true);
                    willAddAmount = 0;
                    SoundHelper.Collect();
                }
            });

        // Adds 0.3 s after everything joined or inserted has finished, and only then does the
        // dialog close.
        addTweener.AppendInterval(0.3f);
        addTweener.OnComplete(() =>
        {
            CloseImmediate();
        });
        addTweener.SetUpdate(true);
    }

    protected override void WillClose()
    {
        // Kill(false) stops the sequence without completing it, so pending callbacks such as the
        // 0.8 s credit do not run; any coins still owed are therefore credited below.
        addTweener.Kill(false);
        addTweener = null;
        callback = null;
        if (willAddAmount > 0)
        {
            CurrencyManager.AddCoins(willAddAmount, true);
            willAddAmount = 0;
        }
        base.WillClose();
    }
}
