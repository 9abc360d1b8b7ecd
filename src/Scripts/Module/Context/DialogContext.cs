/// <summary>
/// dialog上下文基类
/// </summary>
public class DialogContext
{
    /// <summary>
    /// From stays null when no source is given.
    /// </summary>
    public DialogContext(string from = null)
    {
        From = from;
    }

    public string From { get; protected set; }

    /// <summary>
    /// Lets code outside subclasses change From, whose setter is protected.
    /// </summary>
    public void SetFrom(string from)
    {
        From = from;
    }
}
