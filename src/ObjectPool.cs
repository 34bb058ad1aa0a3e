/*
 * Registers one tile prototype and an empty object queue per tile type; Dictionary.Add throws if
 * the same type is registered twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool {
    private static Dictionary<TileType, GameObject> tilePrototypes = new Dictionary<TileType, GameObject>();
    private static Dictionary<TileType, Queue<GameObject>> tileObjs = new Dictionary<TileType, Queue<GameObject>>();

    public static void AddTilePrototype(TileType type, GameObject go) {
        tilePrototypes.Add (type, go);
        tileObjs.Add (type, new Queue<GameObject>());
    }
}
