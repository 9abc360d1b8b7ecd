/// <summary>
/// Colour state of a letter cell
/// </summary>
public enum ColorState
{
    None = 0,
    GRAY,
    GREEN,
    HINT,
}
