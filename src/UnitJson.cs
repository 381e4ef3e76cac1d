/// <summary>
/// One tile: its cell, and state 1 for the start tile.
/// </summary>
[System.Serializable]
public class UnitJson
{
    public int n_row;
    public int n_col;
    public int state;
}

/// <summary>
/// One stage in Resources/maps.json: cells are numbered row * col + column, and the path, which
/// begins at the start, is the solution; cells off it are holes.
/// </summary>
[System.Serializable]
public class MapJson
{
    public int row;
    public int col;
    public int[] path;
}

[System.Serializable]
public class MapsJson
{
    public MapJson[] maps;
}
