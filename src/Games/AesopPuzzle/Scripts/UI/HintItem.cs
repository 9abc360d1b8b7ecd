/*
 * Displays one hint clue behind a lock cover that has an unlock button. SetData fills the texts
 * and coin cost, SetLockState reveals the clue with a slide, and LockState switches the state
 * instantly.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class HintItem : MonoBehaviour
{
    public RectTransform MyTransform;

    [SerializeField]
    private Text titleText;
    
    [SerializeField]
    private Text clueText;
    
    [SerializeField]
    private GameObject lockedObject;

    [SerializeField]
    private Button unlockButton;

    [SerializeField]
    private Text costCoinsText;

    private Sequence tweener;

    public int CostCoins { get; private set; }

    /// <summary>
    /// An index past the end leaves the item unchanged. The cost depends on the index, and the
    /// title is plain HINT for a single message and 1-based otherwise, so index 0 of 3 gives HINT
    /// 1.
    /// </summary>
    public void SetData(int index, string[] messages)
    {
        if (index >= messages.Length)
            return;

        CostCoins = ConfigController.GetBrainHintCoinCount(index);
        
        titleText.text = messages.Length == 1 ? "HINT" : $"HINT {index + 1}";
        clueText.text = messages[index];
        costCoinsText.text = $"{CostCoins}";
    }

    /// <summary>
    /// On unlock the clue is shown at once, and the cover waits time plus 0.3 s before sliding
    /// along local x to Reg.ScreenSize.x over 1.5 s, so callers can stagger items by passing
    /// different times.
    /// </summary>
    public void SetLockState(bool isUnlocked, float time = 0)
    {
        tweener = DOTween.Sequence();
        if (isUnlocked)
        {
            unlockButton.gameObject.SetActive(false);
            tweener.AppendInterval(time);
            tweener.AppendInterval(0.3f);
            tweener.Append(
                lockedObject.transform.DOLocalMoveX(Reg.ScreenSize.x, 1.5f)
            );
            clueText.gameObject.SetActive(true);
        }
        else
        {
            lockedObject.SetActive(true);
            clueText.gameObject.SetActive(false);
        }
    }
    public void LockState(bool isUnlocked)
    {
        if (isUnlocked)
        {
            lockedObject.SetActive(false);
            clueText.gameObject.SetActive(true);
        }
        else
        {
            lockedObject.SetActive(true);
            clueText.gameObject.SetActive(false);
        }
    }

    public void RegisterCallback(UnityAction callback)
    {
        unlockButton.onClick.AddListener(callback);
    }

    /// <summary>
    /// Clears every listener on the unlock button, not only those added through RegisterCallback.
    /// </summary>
    public void UnRegisterCallback()
    {
        unlockButton.onClick.RemoveAllListeners();
    }
}
