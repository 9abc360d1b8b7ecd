/*
 * Declares what a letter tile must offer: its transform, letter and index, plus size,
 * clickability, colour, letter and listener setters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public interface ILetterCell{

    RectTransform MyTransform { get; }
    /// <summary>
    /// LetterInfo has no setter here; SetLetter is the way to pass a new one.
    /// </summary>
    LetterInfo LetterInfo { get;  }
    int LetterIndex { get; set; }
    void SetSize(Vector2 size);
    void SetClickable(bool clickable);
     void SetLetterColor(string htmlColor);
    void SetLetter(LetterInfo info);
    void RegisterListener(UnityAction action);
    void UnregisterListener(UnityAction action);
    void Dispose();
}
