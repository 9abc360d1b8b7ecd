/*
 * Manages a loading overlay that cannot be closed by the user, using a static field for the live
 * instance. Awake sets the field and OnDestroy or EndLoading clears it. StartLoading therefore
 * asks DialogManager for a new dialog only while none exists, and EndLoading closes the current
 * one at once without animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Reg;

public class LoadingDialog : DialogBase {
    private static LoadingDialog instance;

    public static void StartLoading() {
        if (null == instance) {
            DialogManager.ShowDialog(DialogType.LoadingDialog, null, DialogShowOption.STACK);
        }
    }

    public static void EndLoading() {
        if (null != instance) {
            instance.CloseImmediate();
            instance = null;
        }
    }

    public override DialogType DialogType {
        get { return DialogType.LoadingDialog; }
    }

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Empty on purpose: the overlay appears with no open animation.
    /// </summary>
    protected override void DoOpenAction() {

    }

    /// <summary>
    /// Returning false stops normal closing, so the overlay is dismissed through EndLoading.
    /// </summary>
    public override bool Closable() {
        return false;
    }
}
