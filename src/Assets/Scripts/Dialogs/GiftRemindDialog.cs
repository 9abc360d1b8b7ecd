/*
 * Shows a boost item taken from the context: its name, a sprite loaded from Resources by that
 * name, and a "Boost escape N days" message. The claim and close buttons both only close the
 * dialog, and WillClose removes both listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftRemindDialogContext : DialogContext
{
    public GiftRemindDialogContext() : base(null)
    {
    }

    public BoostObject BoostObject { get; set; }
}

public class GiftRemindDialog : DialogBase<GiftRemindDialogContext>
{
    [SerializeField] private Image image;
    [SerializeField] private Text remindText;
    [SerializeField] private Text messageText;
    [SerializeField] public Button claimBtn;
    [SerializeField] public Button closeBtn;

    bool isRewarded;

    public override DialogType DialogType => DialogType.GiftRemindDialog;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        // Requires a context with BoostObject set. The sprite path is "Images/spin_" plus the
        // boost name, e.g. name "x" loads "Images/spin_x"; SetNativeSize then sizes the image to
        // that sprite.
        this.image.sprite = Resources.Load<Sprite>("Images/spin_" + dialogContext.BoostObject.name);
        this.image.SetNativeSize();
        this.remindText.text = dialogContext.BoostObject.name;
        this.messageText.text = $"Boost escape {dialogContext.BoostObject.days} days";
        closeBtn.onClick.AddListener(OnCloseClicked);
        claimBtn.onClick.AddListener(OnCloseClicked);
    }

    public void OnCloseClicked()
    {
        this.Close();
    }

    protected override void WillClose()
    {
        base.WillClose();
        closeBtn.onClick.RemoveAllListeners();
        claimBtn.onClick.RemoveAllListeners();
    }
}
