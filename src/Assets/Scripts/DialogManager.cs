/*
 * Keeps a static stack of open dialogs. ShowDialog loads a prefab named after the dialog type from
 * Resources, instantiates it, initializes it with the context and pushes it, first telling the
 * previous top to hide or be replaced according to the show option. Dialogs report back through
 * three callbacks that are subscribed when a dialog is first pushed. A close removes the dialog
 * and restores the one beneath it, and an empty stack raises DialogCleared. TryToCloseDialog
 * serves the Escape key and Clear disposes everything on a scene change, so dialogQueue and
 * topIndex must be kept in step on every path.
 */
using System.Collections.Generic;
using System.Linq;

public class DialogManager
{
    /// <summary>
    /// Ordered bottom to top; the last element is the dialog on screen.
    /// </summary>
    private static readonly List<DialogBase> dialogQueue = new List<DialogBase>();
    /// <summary>
    /// 1-based position of the top dialog; GetCurrentDialog reads dialogQueue[topIndex - 1], so
    /// this must change with every add or remove.
    /// </summary>
    private static int topIndex = 0;
    /// <summary>
    /// Single toast instance; once it exists, later toasts update its text instead of creating
    /// another.
    /// </summary>
    private static Toast toastObject;

    public static void ShowDialog(DialogType dialogType, DialogContext context,
        DialogShowOption option = DialogShowOption.STACK)
    {
        // The path is "Dialogs/" plus the enum name, e.g. DialogType.AddCoinsAnimate loads
        // "Dialogs/AddCoinsAnimate"; if no prefab is found the call does nothing.
        DialogBase prefab = UnityEngine.Resources.Load<DialogBase>(string.Format("Dialogs/{0}", dialogType));
        if (prefab != null)
        {
            DialogBase dialog = UnityEngine.Object.Instantiate<DialogBase>(prefab);
            // Initialize runs before the push, so the context is already set when OnOpen fires.
            dialog.Initialize(context);
            ShowDialog(dialog, option);
        }
    }

    public static void ShowToast(string toast, System.Action dismissCallback = null)
    {
        if (toastObject != null)
        {
            toastObject.UpdateToast(toast, dismissCallback);
            return;
        }
        Toast prefab = UnityEngine.Resources.Load<Toast>("Dialogs/Toast");
        if (prefab != null)
        {
            toastObject = UnityEngine.Object.Instantiate<Toast>(prefab);
            toastObject.Initialize(null);
            toastObject.UpdateToast(toast, dismissCallback);
            // TOAST leaves the current dialog showing and untouched underneath.
            ShowDialog(toastObject, DialogShowOption.TOAST);
        }
    }

    private static void ShowDialog(DialogBase dialog, DialogShowOption option = DialogShowOption.STACK)
    {
        if (null == dialog)
        {
            return;
        }
        DialogBase curDialog = GetCurrentDialog();
        // The option only matters when something is already showing; with an empty stack every
        // option simply opens the dialog.
        if (null != curDialog)
        {
            switch (option)
            {
                case DialogShowOption.STACK:
                    curDialog.OnHide();
                    break;
                case DialogShowOption.REPLACE_CURRENT:
                    curDialog.OnReplace();
                    break;
                // The new dialog is closed and never pushed, so the one already showing keeps
                // focus.
                case DialogShowOption.DONT_SHOW_IF_OTHERS_SHOWING:
                    dialog.OnClose();
                    return;
                case DialogShowOption.TOAST:
                    break;
                // Any unrecognised option value is treated like DONT_SHOW_IF_OTHERS_SHOWING.
                default:
                    dialog.OnClose();
                    return;
            }
        }
        // A dialog already in the queue is moved to the top and restored rather than reopened;
        // topIndex stays the same because the count does not change.
        int idx = dialogQueue.FindIndex(x => x == dialog);
        if (idx >= 0)
        {
            dialogQueue.RemoveAt(idx);
            dialogQueue.Add(dialog);
            dialog.OnRestore();
        }
        else
        {
            topIndex++;
            // Callbacks are only subscribed here on the first push, so showing the same dialog
            // again does not subscribe it twice.
            dialog.OnOneDialogOpenedCallback += OnOneDialogOpened;
            dialog.OnOneDialogClosedCallback += OnOneDialogClosed;
            dialog.OnOneDialogReplacedCallback += OnOneDialogReplaced;
            dialogQueue.Add(dialog);
            dialog.OnOpen();
        }
    }

    /// <summary>
    /// Returns true whenever the top dialog handles Escape, even if Closable refuses and it stays
    /// open, so the scene does not also go back; returns false when the stack is empty or the top
    /// dialog ignores Escape.
    /// </summary>
    public static bool TryToCloseDialog()
    {
        if (dialogQueue.Count > 0)
        {
            DialogBase topDialog = dialogQueue.Last();
            if (null != topDialog
                && topDialog.ShouldCloseOnEscape())
            {
                if (topDialog.Closable())
                {
                    // Removing the dialog and decrementing here means that if a closed callback
                    // follows, FindIndex no longer finds it and topIndex is not decremented twice.
                    dialogQueue.RemoveAt(dialogQueue.Count - 1);
                    topIndex--;
                    topDialog.OnEscapeClose();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Disposes every non-null dialog, then empties the stack without raising DialogCleared.
    /// </summary>
    public static void Clear()
    {
        if (dialogQueue.Count > 0)
        {
            foreach (var dialog in dialogQueue)
            {
                if (null != dialog)
                {
                    dialog.Dispose();
                }
            }
            dialogQueue.Clear();
            topIndex = 0;
        }
    }

    public static bool IsDialogShowing()
    {
        return dialogQueue.Count > 0;
    }
    public static bool IsDialogShowing(DialogType dialogType)
    {
        // Matches any dialog in the stack, not only the top one.
        return dialogQueue.Exists(x => x.DialogType == dialogType);
    }

    private static DialogBase GetCurrentDialog()
    {
        // Returns null when the stack is empty or topIndex is out of range.
        if (topIndex > 0 && topIndex <= dialogQueue.Count)
        {
            return dialogQueue[topIndex - 1];
        }
        return null;
    }

    private static void OnOneDialogOpened(DialogBase dialog)
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.DialogOpened, dialog.DialogType);
    }

    private static void OnOneDialogClosed(DialogBase dialog)
    {
        // The closed dialog is removed wherever it sits; e.g. with stack [A,B,C] and topIndex 3,
        // closing B gives [A,C] with topIndex 2, and C is restored.
        int idx = dialogQueue.FindIndex(x => x == dialog);
        if (idx >= 0)
        {
            dialogQueue.RemoveAt(idx);
            topIndex--;
            DialogBase curDialog = GetCurrentDialog();
            if (null != curDialog)
            {
                curDialog.OnRestore();
            }
        }
        // DialogCleared fires whenever the stack is empty after a close, even if the dialog was
        // not found in it.
        if (dialogQueue.Count == 0)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.DialogCleared);
        }
    }

    private static void OnOneDialogReplaced(DialogBase dialog)
    {
        // Nothing beneath is restored, because ShowDialog adds the replacing dialog right after
        // calling OnReplace.
        int idx = dialogQueue.FindIndex(x => x == dialog);
        if (idx >= 0)
        {
            dialogQueue.RemoveAt(idx);
            topIndex--;
        }
    }
}
