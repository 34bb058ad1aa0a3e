using UnityEngine;

public static class GamerCacher
{
        /// <summary>
        /// Fills the tile and ball prefab caches; runs once, after the tables are read.
        /// </summary>
        public static void LoadRes()
        {
            TilesConfig.LoadCachePrefabs();
            BallConfig.LoadCachePrefabs();
        }


}
