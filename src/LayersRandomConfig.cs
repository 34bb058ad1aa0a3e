/*
 * Loads the LayersRandom table once and exposes each row's min, max, Count and speed as integers.
 * Init stores the non-ID columns under the row's int ID, and idList keeps the file order. The
 * getters look a row up by ID, so Init must run first.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LayersRandomConfig
{

    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/LayersRandom");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = Convert.ToInt32(data["ID"]);
            idList.Add(id);

            // A repeated ID makes Hashtable.Add throw and stops the load.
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

    public static int GetMin(int id)
    {
        // Column names are case-sensitive: min, max and speed are lowercase, while Count is
        // capitalised.
        return Int32.Parse(((Hashtable)htDatas[id])["min"].ToString());
    }

    public static int GetMax(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["max"].ToString());
    }

    public static int GetCount(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["Count"].ToString());
    }

    public static int GetSpeed(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["speed"].ToString());
    }
}
