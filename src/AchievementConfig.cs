/*
 * Loads the achievement table once and answers per-ID lookups from it. Init reads each row through
 * ConfigReader, keeps its ID in idList in file order and stores the other columns in a per-ID
 * Hashtable. Every getter indexes that table by ID and column name, so Init must run before any
 * getter.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AchievementConfig
{

    /// <summary>
    /// Maps each boxed int ID to a Hashtable of column name to cell text; an unknown ID yields
    /// null, so a getter then throws NullReferenceException.
    /// </summary>
    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Achievement");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];

             id = Convert.ToInt32(data["ID"]);
            idList.Add(id);

            // A repeated ID, or a second Init call, makes Hashtable.Add throw ArgumentException.
            htDatas.Add(id, new Hashtable());

             ht = (Hashtable)htDatas[id];
			foreach(KeyValuePair<string,string> pair in data)
			{
				if(pair.Key != "ID")
				{
                    ht.Add(pair.Key, pair.Value);
				}
			}
        }
    }

    public static string GetIOSID(int id)
    {
        return ((Hashtable)htDatas[id])["IOSID"].ToString();
    }

    public static string GetAndroidID(int id)
    {
        return ((Hashtable)htDatas[id])["GoogleID"].ToString();
    }

    public static int GetPoint(int id)
    {
        // Throws FormatException if the Point cell is empty or not a whole number.
        return int.Parse(((Hashtable)htDatas[id])["Point"].ToString());
    }

    public static string GetFID(int id)
    {
        return ((Hashtable)htDatas[id])["PID"].ToString();
    }

    public static int GetNeedCount(int id)
    {
        return int.Parse(((Hashtable)htDatas[id])["Value"].ToString());
    }

    public static string GetName(int id)
    {
        // Only LangType.En picks the EN column; every other language reads the JP column.
        if (Global.langType == LangType.En) {
            return ((Hashtable)htDatas [id]) ["NameEN"].ToString();
        }
        else 
        {
            return ((Hashtable)htDatas [id]) ["NameJP"].ToString();
        }  
    }

    public static string GetDescription(int id)
    {
        if (Global.langType == LangType.En)
        {
            return ((Hashtable)htDatas[id])["deEN"].ToString();
        }
        else 
        {
            return ((Hashtable)htDatas[id])["deJP"].ToString();
        }  
    }
}
