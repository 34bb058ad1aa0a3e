/*
 * Loads the Glod table once and answers per-ID lookups of name, count, price and Pid. Init stores
 * each row's non-ID columns in a Hashtable keyed by the int ID, and idList keeps the IDs in file
 * order.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GlodConfig
{

    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Glod");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = Convert.ToInt32(data["ID"]);
            idList.Add(id);

            // A repeated ID throws ArgumentException here and stops the load.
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
        // Any language other than LangType.En reads the JP column.
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["NameEN"].ToString();
        }

        return ((Hashtable)htDatas[id])["NameJP"].ToString();
    }

    public static int GetCount(int id)
    {
        // The column name is lowercase count; an empty or non-numeric cell throws FormatException.
        return Int32.Parse(((Hashtable)htDatas[id])["count"].ToString());
    }

    /// <summary>
    /// The price comes back as the table's display text, not as a number.
    /// </summary>
    public static string GetPrice(int id)
    {
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["PriceEN"].ToString();
        }
        else
        { return ((Hashtable)htDatas[id])["PriceJP"].ToString(); }
    }

    public static string GetPid(int id)
    {
        return ((Hashtable)htDatas[id])["Pid"].ToString();
    }
}
