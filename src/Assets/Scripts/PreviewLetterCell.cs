/*
 * Wraps a LetterImageCell for preview, passing size, clickability, colour, index and listeners
 * through to it and pairing it with a Cursor. SetLetter tints hint letters with one fixed colour
 * and others white, and hides the cursor for hints or an empty cell. Dispose tears down the inner
 * cell and cursor and destroys the object, after which no other member may be used because
 * letterCell is null.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PreviewLetterCell : MonoBehaviour, ILetterCell
{
    #region variables

    [SerializeField] protected RectTransform myTransform;
    [SerializeField] protected LetterImageCell letterCell;
    public Cursor Cursor;

    #endregion

    #region public functions

    public RectTransform MyTransform {
        get {
            return myTransform;
        }
    }

    public void SetSize(Vector2 size)
    {
        // Sizes both this rect and the inner cell so they stay the same.
        MyTransform.sizeDelta = size;
        letterCell.SetSize(size);
    }

    public void SetClickable(bool clickable)
    {
        letterCell.SetClickable(clickable);
    }

    public void SetLetterColor(string htmlColor)
    {
        letterCell.SetLetterColor(htmlColor);
    }

    public LetterInfo LetterInfo {
        get {
            return letterCell.LetterInfo;
        }
    }

    public void SetLetter(LetterInfo info)
    {
        letterCell.SetLetter(info);
        // A null letter only hides the cursor; the inner cell keeps its active state.
        if (info == null) {
            Cursor.SetAlpha(0);
        } else {
            ColorState state = LetterInfo.state;
            switch (state) {
            case ColorState.HINT:
                Cursor.SetAlpha(0);
                SetLetterColor("#BDC5DF");
                letterCell.gameObject.SetActive(true);
                break;
            // Non-hint letters leave the cursor alpha as it was.
            default:
                SetLetterColor("#ffffff");
                letterCell.gameObject.SetActive(true);
                break;
            }
        }

    }

    public int LetterIndex {
        get {
            return letterCell.LetterIndex;
        }
        set {
            letterCell.LetterIndex = value;
        }
    }

    public void RegisterListener(UnityAction action)
    {
        letterCell.RegisterListener(action);
    }

    public void UnregisterListener(UnityAction action)
    {
        letterCell.UnregisterListener(action);
    }

    public void Dispose()
    {
        letterCell.Dispose();
        letterCell = null;

        if (null != Cursor) {
            Cursor.Dispose();
            Cursor = null;
        }

        Object.Destroy(gameObject);
    }

    #endregion
}
