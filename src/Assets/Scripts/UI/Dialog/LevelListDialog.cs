using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;


public class LevelListDialogContext : DialogContext
{
    public LevelListDialogContext(bool isFinalLevel, string from = null) : base(from)
    {
        IsFinalLevel = isFinalLevel;
    }

    public bool IsFinalLevel
    {
        get; private set;
    }
}
