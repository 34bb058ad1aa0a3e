/*
 * Builds board layers from the Layer prefab. init loads the prefab once and copies the positions
 * of its tiles "1" to "12" into BallView.locCellPositions, so it must run before GetLayer or any
 * BallView. GetLayer clones the prefab and places a tile object on each non-empty cell. It also
 * records each cell's light, red-light and lock children in static arrays.
 */
using UnityEngine;

public static class LayerCreater {

    /// <summary>
    /// Indexed 0 to 11 for cells 1 to 12; each GetLayer call replaces them, so they point at the
    /// latest layer.
    /// </summary>
    public static Transform[] tfLights;
    public static Transform[] tfRedLights;
    public static Transform[] tfLocks;

    static GameObject goLayerPrototype = null;

    public static void init() {
        if ( goLayerPrototype == null ) {
            goLayerPrototype = Resources.Load<GameObject> ( "Prefabs/Layer" );
            Transform tfTiles = goLayerPrototype.transform.Find ( "Tiles" );
            Transform tempTileTransform;
            for ( int i = 0 ; i < 12 ; i++ ) {
                tempTileTransform = tfTiles.Find ( ( i + 1 ).ToString () );
                BallView.locCellPositions[i] = new Vector3 ( tempTileTransform.localPosition.x, tempTileTransform.localPosition.y, BallView.BALL_Z );
            }
        }
       
    }

	public static GameObject GetLayer( LayerData layer ) {
        GameObject goLayer = Object.Instantiate ( goLayerPrototype );

        Transform tfTiles = goLayer.transform.Find ( "Tiles" );

        // allTiles is read at indices 0 to 11, so it needs at least 12 entries.
        TileData[] tiles = layer.allTiles;
        GameObject goPrototype = null;

        tfLocks = new Transform[12];
        tfLights = new Transform[12];
        tfRedLights = new Transform[12];

        Transform tfTile;
        for ( int i = 0 ; i < 12; i++ ) {
            tfTile = tfTiles.Find ( ( i + 1 ).ToString() );

            // Children are read by position: 0 light, 1 red light, 2 lock. They are recorded
            // before the None check, so empty cells keep them too.
            tfLights [i] = tfTile.GetChild ( 0 );
            tfRedLights [i] = tfTile.GetChild ( 1 );
            tfLocks [i] = tfTile.GetChild ( 2 );

            if ( tiles[i].type == TileType.None ) {
                continue;
            }

            GameObject tileObj = null;
            // With more than one Dong tile, Dong cells use the DongRed prefab; with one or none
            // they use the plain Dong prefab.
            if ( layer.dongTilesCount > 1 && tiles[i].type == TileType.Dong ) {
                goPrototype = TilesConfig.GetGameObject ( TileType.DongRed );
                tileObj = Object.Instantiate ( goPrototype );
            } else {
                goPrototype = TilesConfig.GetGameObject ( tiles [i].type );
                tileObj = Object.Instantiate ( goPrototype );
            }

            Transform tfT = tileObj.transform;

            tfT.parent = tfTile;
            tfT.localPosition = Vector3.zero;

        }

        // With two or more Dong tiles, locks show on every non-Dong cell and hide on Dong cells;
        // otherwise lock visibility stays as the prefab has it.
        bool hasDong = layer.dongTilesCount > 1;
        if ( hasDong ) {
            for ( int i = 0; i < 12; i++ ) {
                tfLocks [i].gameObject.SetActive ( tiles [i].type != TileType.Dong );
            }
        }

		return goLayer;
    }
}
