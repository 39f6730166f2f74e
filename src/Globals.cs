/// <summary>
/// The board's size.
/// </summary>
public static class Globals
{
    public const int Rows = 4;
    public const int Columns = 4;
}
