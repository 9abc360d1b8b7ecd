/// <summary>
/// 内购单元：一个Sku的价格与内容
/// </summary>
public class SkuInfo
{
    public string Sku { get; set; }

    /// <summary>
    /// 美元价格（平台没有返回价格时显示）
    /// </summary>
    public float Price { get; set; }

    public float OldPrice { get; set; }

    /// <summary>
    /// 折扣百分比
    /// </summary>
    public int Off { get; set; }

    public int Coins { get; set; }

    public int Hints { get; set; }

    public int Bombs { get; set; }

    /// <summary>
    /// 礼包名
    /// </summary>
    public string Bonus { get; set; } = string.Empty;

    /// <summary>
    /// 额外赠送的百分比
    /// </summary>
    public float Extra { get; set; }

    public bool HasExtra
    {
        get { return Extra > 0; }
    }

    public bool HasResult { get; set; }

    public SkuType Type { get; set; }

    /// <summary>
    /// 商店里的展示类别，见SkuManager
    /// </summary>
    public string Banner { get; set; }

    /// <summary>
    /// 限时小时数
    /// </summary>
    public int LimitTime { get; set; }
}
