/// <summary>
/// Kinds of tile a Tile can hold through its Type property.
/// </summary>
public enum TileType
{
    Empty,
    Builder,
    Tower,
    BuilderUpgrades
}
