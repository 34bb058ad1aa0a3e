/*
 * A grid cell with a tile type; setting cellIndex in the constructor also fills position.
 */
using UnityEngine;

public class TileData: LocerData
{
    public TileType type;

    public TileData(int _index, TileType _type)
    {
        cellIndex = _index;
        type = _type;
    }
}
