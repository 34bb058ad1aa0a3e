/*
 * Reads the ball table keyed by ID and caches one prefab per row. LoadCachePrefabs must run after
 * Init, because it walks idList and loads each row's Prefabs path; GetGameObject then serves from
 * that cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallConfig
{

    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Ball");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = System.Convert.ToInt32(data["ID"]);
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

    public static string GetPrefab(BallAddStatus type)
    {
        // The enum value is used as the row ID, so BallAddStatus values must equal the table's
        // IDs.
        int index = (int)type;
        return ((Hashtable)htDatas[index])["Prefabs"].ToString();
    }

    /// <summary>
    /// Stays null until LoadCachePrefabs runs, so GetGameObject before then throws
    /// NullReferenceException.
    /// </summary>
    private static Dictionary<BallAddStatus, GameObject> prefabs = null;

    public static GameObject GetGameObject(BallAddStatus type)
    {
        return prefabs[type];
    }

    public static void LoadCachePrefabs()
    {
        // Each call builds a fresh dictionary, so reloading replaces the cache; a path
        // Resources.Load cannot find is stored as null.
        prefabs = new Dictionary<BallAddStatus, GameObject>();
        foreach (int i in BallConfig.idList)
        {
            prefabs.Add((BallAddStatus)i, Resources.Load<GameObject>(BallConfig.GetPrefab((BallAddStatus)i)));
        }
    }
}
