/*
 * Loads the Speed table once and returns each row's Level as a float. Init keys the non-ID columns
 * by the row's int ID and keeps the IDs in file order in idList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedConfig
{
    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Speed");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = System.Convert.ToInt32(data["ID"]);
            idList.Add(id);

            // A repeated ID makes Hashtable.Add throw ArgumentException.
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

    /// <summary>
    /// A cell of 0.5 yields 0.5f; an empty or non-numeric cell throws FormatException.
    /// </summary>
    public static float GetLevel(int id)
    {
        // The table writes a decimal point whatever the device's locale.
        return float.Parse(((Hashtable)htDatas[id])["Level"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

}
