/*
 * Loads the tutorial table once and serves per-ID localized names and descriptions. Init keys each
 * row's non-ID columns by int ID. Both getters read the EN column only for LangType.En, otherwise
 * the JP column, and replace each [n] with a newline.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TutorialConfig
{
    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Tutorial");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = Convert.ToInt32(data["ID"]);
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

    public static string GetName(int id)
    {
        if (Global.langType == LangType.En) {
            return ((Hashtable)htDatas [id]) ["NameEN"].ToString ().Replace ("[n]", "\n");
        }

        return ((Hashtable)htDatas [id]) ["NameJP"].ToString ().Replace ("[n]", "\n");
    }

    public static string GetDescription(int id)
	{
		// Logs the requested ID on every call before the lookup, so an ID that fails still appears
		// in the log.
		Debug.Log ("id=" + id);
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["descriptionEN"].ToString().Replace("[n]", "\n");
        }

        return ((Hashtable)htDatas[id])["descriptionJP"].ToString().Replace("[n]", "\n");
    }
}
