/*
 * Picks layers at random from LayerData.allLayers in config groups and records each pick's speed
 * in speeds at the same list position; GetLayer instead builds one fresh random layer.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LayerRandom
{
	public static List<int> speeds;

	public static List<LayerData> GetAllRandomLayerData()
	{
		var allLayers = new List<LayerData>();
		speeds = new List<int>();
		List<int>ids = LayersRandomConfig.idList;
		int min = 0; 
		int max = 0;
		int count = 0;
		int idsCount = ids.Count;
		int randomIndex = 0;

		for( int i=0; i<idsCount; ++i)
		{
			min = LayersRandomConfig.GetMin(ids[i]);
			max = LayersRandomConfig.GetMax(ids[i]);
			count = LayersRandomConfig.GetCount(ids[i]);
			for(int j=0;j<count;j++)
			{
			    // Max is exclusive, so an id with min 3 and max 6 picks index 3, 4 or 5.
			    randomIndex = Random.Range(min,max);
				speeds.Add(LayersRandomConfig.GetSpeed(ids[i]));
			    allLayers.Add(LayerData.allLayers[randomIndex]);
			}
		}
		return allLayers;
	}

	public static LayerData GetLayer()
	{
		LayerData layer = new LayerData(0);
		for (int i = 0; i < 12; i++)
		{
			// Range(1,10) yields 1 to 9, so each slot is Solid with chance 2 in 9.
			if (Random.Range(1, 10) <= 2)
				layer.AddTile(i, new TileData(i,TileType.Solid));
			else
				layer.AddTile(i, new TileData(i,TileType.Null));
		}
		return layer;
	}
}
