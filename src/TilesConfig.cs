/*
 * Loads the tile table and caches one prefab per tile type. Init stores each row's non-ID columns
 * by int ID, and LoadCachePrefabs then reads idList to load each row's Prefabs path, so it must
 * run after Init. The TileType getters cast the enum to int, so TileType values must equal the
 * table IDs.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;



public class TilesConfig 
{
    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    /// <summary>
    /// Created once when the class loads, so a second LoadCachePrefabs call re-adds the same types
    /// and Dictionary.Add throws.
    /// </summary>
    private static Dictionary<TileType, GameObject> prefabs = new Dictionary<TileType, GameObject>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Tiles");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = Convert.ToInt32(data["ID"]);
            idList.Add(id);

            htDatas.Add(id, new Hashtable());

            ht = (Hashtable)htDatas[id];
            foreach (KeyValuePair<string, string> pair in data)
            {
                if (pair.Key != "ID")
                {
                    ht.Add(pair.Key, pair.Value);
                }
            }
        }
    }

    private static string GetPrefab(TileType type)
	{
        int index = (int)type;
        return ((Hashtable)htDatas[index])["Prefabs"].ToString();
	}

    public static int GetValue(TileType type)
    {
        int index = (int)type;
        return Int32.Parse(((Hashtable)htDatas[index])["Value"].ToString());
    }

    public static GameObject GetGameObject(TileType type)
    {
        // Throws KeyNotFoundException for a type with no table row, or for any type before
        // LoadCachePrefabs has run.
        return prefabs[type];
    }

    public static string GetName(int id)
    {
        return ((Hashtable)htDatas[id])["Name"].ToString();
    }

    public static string GetDescription(int id)
	{
		Debug.Log ("id=" + id);
        return ((Hashtable)htDatas[id])["description"].ToString();
    }

    public static void LoadCachePrefabs()
    {
        int count = idList.Count;
        for (int i = 0; i < count; i++)
        {
            // A Prefabs path that Resources.Load cannot find is cached as null.
            prefabs.Add((TileType)idList[i], Resources.Load<GameObject>(GetPrefab((TileType)idList[i])));
        }
    }
}
