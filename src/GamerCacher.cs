using UnityEngine;

public static class GamerCacher
{
        /// <summary>
        /// Has no body, so calling it does nothing.
        /// </summary>
        public static void LoadRes()
        {
        }


}
