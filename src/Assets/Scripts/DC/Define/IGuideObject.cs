public interface IGuideObject
{
    void OnAttach(DialogBase dialog);
    void OnDetach();
}
