/*
 * Loads the item table once and serves per-ID names, descriptions, values, prices and icon paths.
 * Init stores each row's non-ID columns in a Hashtable keyed by its int ID. The text getters pick
 * the EN or JP column by Global.langType and turn each [n] marker into a line break, so a
 * single-line cell can hold multi-line text.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ItemConfig
{

    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Item");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

            id = Convert.ToInt32(data["ID"]);
            idList.Add(id);

            // A second Init call, or a repeated ID, makes Hashtable.Add throw.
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
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["NameEN"].ToString().Replace("[n]", "\n");
        }
        else 
        {
            return ((Hashtable)htDatas[id])["NameJP"].ToString().Replace("[n]", "\n");
        }
    }

    public static string GetDescription(int id)
    {
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["descriptionEN"].ToString().Replace("[n]", "\n");
        }
        else 
        {
            return ((Hashtable)htDatas[id])["descriptionJP"].ToString().Replace("[n]", "\n");
        }
    }

    public static int GetValue(int id)
    {
        // Value and Price must be whole numbers, or Int32.Parse throws FormatException.
        return Int32.Parse(((Hashtable)htDatas[id])["Value"].ToString());
    }

    public static int GetPrice(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["Price"].ToString());
    }

    public static string GetIcon(int id)
    {
        return ((Hashtable)htDatas[id])["Icon"].ToString();
    }

    /// <summary>
    /// No table lookup happens; the ID is cast straight to ItemType, so enum values must match row
    /// IDs.
    /// </summary>
    public static ItemType GetType(int id) {
        return (ItemType)id;
    }
}
