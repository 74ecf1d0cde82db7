/// <summary>
/// A whole-number grid position: x is the column, y the row.
/// </summary>
public struct Vector2i
{
    public int x;
    public int y;

    public Vector2i(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
