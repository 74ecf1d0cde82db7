// Stands in for the tile-grid plug-in's TileNode: only the tile type enum the project names.
public class TileNode
{
    public enum TileType
    {
        Normal,
    }
}
