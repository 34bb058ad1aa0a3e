/*
 * Builds fixed twelve-slot tile layers: each factory creates a layer, fills slots 0 to 11 in order
 * through AddTile, and returns it. AddTile stores the tile and keeps a running count of Dong
 * tiles. The static allLayers list is shared and is read by index in LayerRandom to pick layers.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerData
{
	/// <summary>
	/// Shared pool of layers; LayerRandom.GetAllRandomLayerData indexes into it directly, so it
	/// must hold an entry for every index a configured min to max range can produce.
	/// </summary>
	public readonly static List<LayerData> allLayers = new List<LayerData>();

	// 第几层
    public int index { get; private set; }
    /// <summary>
    /// Always twelve slots; a slot index outside 0 to 11 in AddTile throws, and slots never filled
    /// stay null.
    /// </summary>
    public TileData[] allTiles { get; private set; }
    /// <summary>
    /// Rises by one for each Dong tile passed to AddTile; nothing here lowers it, so overwriting a
    /// slot does not adjust it.
    /// </summary>
    public int dongTilesCount { get; private set; }
    public LayerData(int _index)
    {
        index = _index;
		dongTilesCount = 0;
		// The array starts with twelve null slots, matching the twelve AddTile calls each factory
		// makes.
		allTiles = new TileData[12];
    }

    /// <summary>
    /// The slot index and the tile's own cellIndex are passed separately; every factory below
    /// passes the same i for both.
    /// </summary>
    public void AddTile(int _index, TileData tile)
    {
        allTiles[_index] = tile;
		// Only Dong is counted; Solid, pierce, Ignore, God10 and Null tiles leave the count
		// unchanged.
		if(tile.type == TileType.Dong)
		{
			dongTilesCount++;
		}
    }

	/// <summary>
	/// Puts Solid at slots 1 and 10, pierce at 2, Ignore at 9 and Null everywhere else.
	/// </summary>
	public static LayerData GetGuideLayerData1()
	{
		LayerData layer = new LayerData(1);
		// i is bumped after each AddTile so slot number and tile cellIndex stay equal, ending at
		// 11.
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.pierce));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Ignore));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		return layer;
	}

	/// <summary>
	/// Solid at slots 5 and 10, Null elsewhere.
	/// </summary>
	public static LayerData GetGuideLayerData2()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		return layer;
	}

	/// <summary>
	/// Solid at slots 1 and 10, Null elsewhere; GetGuideLayerData4 builds the same layout.
	/// </summary>
	public static LayerData GetGuideLayerData3()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		return layer;
	}

	/// <summary>
	/// Same layout as GetGuideLayerData3: Solid at 1 and 10.
	/// </summary>
	public static LayerData GetGuideLayerData4()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		return layer;
	}

	/// <summary>
	/// Solid at slots 5, 6 and 9, Null elsewhere.
	/// </summary>
	public static LayerData GetGuideLayerData5()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		return layer;
	}

	/// <summary>
	/// Solid at slots 0, 3, 10 and 11, Null elsewhere; the two test layers below start from this
	/// layout.
	/// </summary>
	public static LayerData GetTest1()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		return layer;
	}

	/// <summary>
	/// Test1 layout with a Dong tile at slot 4, so dongTilesCount ends at 1.
	/// </summary>
	public static LayerData GetTestDong()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Solid));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Dong));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		return layer;
	}

	/// <summary>
	/// Test1 layout with God10 at slot 4; God10 is not Dong, so dongTilesCount stays 0.
	/// </summary>
	public static LayerData GetTestGod()
	{
		LayerData layer = new LayerData(1);
		int i=0;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Solid));
        i++;
        layer.AddTile(i,new TileData(i,TileType.God10));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Null));
        i++;
        layer.AddTile(i,new TileData(i,TileType.Null));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		i++;
		layer.AddTile(i,new TileData(i,TileType.Solid));
		return layer;
	}
}
