/// <summary>
/// Something a hint can be used on, with coin cost and disposal.
/// </summary>
public interface IHintable
{
    void UseHint(bool animated = true);
    void OnDispose();
    int CostCoins { get; }
}
