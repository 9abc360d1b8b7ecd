/// <summary>
/// Contract for guide items keyed by group and attached to a dialog.
/// </summary>
public interface IGuideObject
{
    string GroupKey { get; }
    void OnAttach(DialogBase dialog);
    void OnDetach();
}
