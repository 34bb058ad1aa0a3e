/*
 * Builds fixed layers from the Layers table. Each row becomes a LayerData numbered by its ID, and
 * every column whose name contains Loc becomes a tile in it. The finished layer is then appended
 * to LayerData.allLayers.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LayersConfig
{

    private static Hashtable htDatas = new Hashtable();
    public static List<int> idList = new List<int>();

    public static void Init()
    {
        int count = 0;

        List<Dictionary<string, string>> datas = ConfigReader.ReadConfigFile("Configs/Layers");
        count = datas.Count;
        Dictionary<string, string> data;
        Hashtable ht;
        int id;
        LayerData layer;
        TileData tile;
        int Loc = 0;
        for (int i = 0; i < count; i++)
        {
            data = datas[i];
            id = Convert.ToInt32(data["ID"]);
            layer = new LayerData(id);
            idList.Add(id);

            htDatas.Add(id, new Hashtable());

            ht = (Hashtable)htDatas[id];
            Loc = 0;
            foreach (KeyValuePair<string, string> pair in data)
            {
                if (pair.Key != "ID")
                {
                    ht.Add(pair.Key, pair.Value);
                }
                if (pair.Key.Contains("Loc"))
                {
                    // The text after the first three characters is the slot number: with column
                    // Loc5 and cell 2, a TileData at 5 of TileType 2 goes into slot index 4.
                    Loc = int.Parse(pair.Key.Substring(3));
                    // An empty cell becomes TileType 0; a non-numeric cell throws FormatException.
                    tile = new TileData(Loc, (TileType)int.Parse(string.IsNullOrEmpty(pair.Value) ? "0" : pair.Value));
                    layer.AddTile(Loc - 1, tile);
                }
            }
            LayerData.allLayers.Add(layer);
        }
    }
}
