/*
 * Holds data for a message dialog: a message array, an optional callback and an IsWordlude flag;
 * its base "from" is always null.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SayingDailogContext : DialogContext {
    public string[] Messages { get; private set; }

    public System.Action Callback { get; private set; }

    public bool IsWordlude { get; private set; }

    public SayingDailogContext(string[] messages, System.Action callback = null, bool isWord = false)
        : base(null) {
        Messages = messages;
        Callback = callback;
        IsWordlude = isWord;
    }
}
