/*
 * Reads the LayersRan table and, in the same Init call, generates one random twelve-slot layer per
 * row, appending each to LayerData.allLayers. Each row gives counts of Solid, Null and Dong tiles
 * plus two percentages. The layout is rolled once at Init, so it differs between runs but stays
 * fixed for the session.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LayerRanConfig
{
    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();


    public static void Init()
    {
        int count = 0;


        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/LayersRan");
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

        // The second pass walks idList, so layers are built in file order.
        count = idList.Count;
        int hard;
        int nullnum;			//洞穴的数量
        int dong;				//穿透层的数量
        int noGoldPro;			//普通道具概率
        int goldPro;
        LayerData layer;		//层的数据
        TileData[] tiles;		//方块数据
        for (int i = 0; i < count; i++)
        {
            hard = GetHard(idList[i]);
            nullnum = GetNull(idList[i]);
            dong = GetDong(idList[i]);
            noGoldPro = GetNoGoldPro(idList[i]);
            goldPro = GetGoldPro(idList[i]);
            // The layer is numbered by row position i, not by the row's ID.
            layer = new LayerData(i);
            tiles = new TileData[12];
            // Hard + Null + Dong must not exceed 12, because crateTile keeps retrying until each
            // tile lands in an empty slot.
            crateTile(tiles, hard, TileType.Solid);
            crateTile(tiles, nullnum, TileType.Null);
            crateTile(tiles, dong, TileType.Dong);
            // Random.Range with int bounds excludes the maximum, so this rolls 1 to 100; NoGoldPro
            // 30 succeeds on rolls 1 to 30, a 30% chance.
            if (UnityEngine.Random.Range(1, 101) <= noGoldPro)
            {
                // Rolls 1 to 5, one value for each item type below.
                int noGoldType = UnityEngine.Random.Range(1, 6);
                int noGoldLoc = UnityEngine.Random.Range(0, 12);
                if (noGoldType == 1)
                {
                    // The item overwrites whatever tile already sits in that slot, so fewer tiles
                    // of the counted types may remain.
                    tiles[noGoldLoc] = new TileData(noGoldLoc, TileType.God10);
                }
                else if (noGoldType == 2)
                {
                    tiles[noGoldLoc] = new TileData(noGoldLoc, TileType.Ignore);
                }
                else if (noGoldType == 3)
                {
                    tiles[noGoldLoc] = new TileData(noGoldLoc, TileType.pierce);
                }
                else if (noGoldType == 4)
                {
                    tiles[noGoldLoc] = new TileData(noGoldLoc, TileType.Score);
                }
                else if (noGoldType == 5)
                {
                    tiles[noGoldLoc] = new TileData(noGoldLoc, TileType.Slow);
                }
            }
            if (UnityEngine.Random.Range(1, 101) <= goldPro)
            {
                int GoldLoc = UnityEngine.Random.Range(0, 12);
                // Placed last, the gold tile can overwrite the item tile or any earlier tile.
                tiles[GoldLoc] = new TileData(GoldLoc, TileType.Glod);
            }
            for (int ii = 0; ii < 12; ii++)
            {
                // Slots that no step filled stay null and are passed to AddTile as null.
                layer.AddTile(ii, tiles[ii]);
            }
            LayerData.allLayers.Add(layer);
        }
    }

    /// <summary>
    /// Places count tiles of one type in distinct random empty slots. An occupied pick is undone
    /// with i-- and drawn again, and a count of 0 places nothing.
    /// </summary>
    private static void crateTile(TileData[] allTiles, int count, TileType type)
    {
        int Loc = 0;
        for (int i = 0; i < count; i++)
        {
            Loc = UnityEngine.Random.Range(0, 12);
            if (allTiles[Loc] != null)
            {
                i--;
            }
            else
            {
                allTiles[Loc] = new TileData(Loc, type);
            }
        }
    }

    public static int GetHard(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["Hard"].ToString());
    }

    public static int GetNull(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["Null"].ToString());
    }

    public static int GetDong(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["Dong"].ToString());
    }

    public static int GetNoGoldPro(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["NoGoldPro"].ToString());
    }

    public static int GetGoldPro(int id)
    {
        return Int32.Parse(((Hashtable)htDatas[id])["GoldPro"].ToString());
    }
}
