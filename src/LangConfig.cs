/*
 * Holds the localized string table. Init stores each row's columns by int ID. GetString reads the
 * en column for LangType.En and the jp column for any other language, turning [n] into a newline,
 * so "OK[n]Go" becomes two lines.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LangConfig
{

    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Lang");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = Convert.ToInt32(data["ID"]);
            idList.Add(id);

            // A repeated ID throws ArgumentException and stops the load.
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

    public static string GetString(int id)
    {
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["en"].ToString().Replace("[n]", "\n");
        }

        return ((Hashtable)htDatas[id])["jp"].ToString().Replace("[n]", "\n");
    }
}
