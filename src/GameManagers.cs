using UnityEngine;

public static class GameManagers
{
    /// <summary>
    /// Writes the saved data before the application closes.
    /// </summary>
    public static void ApplicationQuit()
    {
        PlayerPrefs.Save();
    }
}
